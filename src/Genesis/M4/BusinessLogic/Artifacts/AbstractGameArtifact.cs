/*
 * Serializable data holders. AbstractGameArtifact pairs a game definition with untyped
 * plugin-class and plugin lists under the JSON keys the_game, plugin_classes and plugins. The
 * other classes are plain field bags for a login request, a token response and an admin-creation
 * request.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Genesis.M4.BusinessLogic.Plugin;
using Genesis.M4.BusinessLogic.Artifacts;
using Newtonsoft.Json;

namespace Genesis.M4.BusinessLogic.Artifacts
{
	[DataContract]
	public class AbstractGameArtifact
	{
        [DataMember]
        [JsonProperty("the_game")]
        public GameArtifact GameArtifact;

        [DataMember]
        [JsonProperty("plugin_classes")]
        public List<Object> PluginClasses;

        [DataMember]
        [JsonProperty("plugins")]
        public List<Object> Plugins;
    }
}

namespace Genesis.M4.BusinessLogic
{
    public class LoginReq
    {
        public string UserName;
        public string Password;
        public string partnerToken;
        public string deviceId;
        public Authentication authentication;
    }

    public class TokenResp
    {
        public string token;
    }

    public class CreateAdminRequest
    {
        public UserArtifact User;
        public string Password;
    }

    public class UserArtifact
    {
        public int Id;
        public string Email;
    }
}
