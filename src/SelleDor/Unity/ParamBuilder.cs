/*
 * Collects optional request parameters in typed fields through chained setters, then turns them
 * into a string dictionary whose keys are the names sent in the request. Nullable booleans and
 * numbers tell "never set" apart from false or zero, so an explicit false or 0 is still sent while
 * an untouched value is left out. The two enum fields are not nullable, so their keys are always
 * present. Build only reads the fields, so it can be called any number of times, and each call
 * reflects the setters called before it.
 */
using System.Collections.Generic;

namespace SelleDor.Unity {
    /// <summary>
    /// Fluent builder for request parameters. Each setter stores one value and returns the same
    /// instance, so calls can be chained; a later call to the same setter overwrites the earlier
    /// value.
    /// </summary>
    internal sealed class ParamBuilder {
		/// <summary>
		/// App credentials; the three-argument constructor fills appId, appKey and appSecret, and
		/// the token constructor leaves them null until their setters are called.
		/// </summary>
		private string appId;
		private string appKey;
		private string appSecret;
		private string appVersion;
		private string udid;
		private string accessToken;
		private string email;
		private string password;
		private string osVersion;
		/// <summary>
		/// Unlike the other optional values, deviceCd and locale are plain enums with no unset
		/// state, so Build always writes them even if their setters were never called.
		/// </summary>
		private Constants.DeviceCd deviceCd;
		private Constants.Locale locale;
		/// <summary>
		/// Nullable so Build can leave the key out until Jailbreak is called; Jailbreak(false)
		/// stores false, which is then sent as "N" rather than omitted.
		/// </summary>
		private bool? jailbreak;
		private string extraInfo;
		private string deviceToken;
		private string inappId;
		private bool? checkFirst;
		private string receipt;
		private string productId;
		private string payId;
		private string externAccessToken;
		private string memberId;
		/// <summary>
		/// memberIds and member_ids are distinct fields feeding distinct keys; setting one does not
		/// fill the other.
		/// </summary>
		private string memberIds;
		private string member_ids;
		private bool? allow;
		private string message;
		private string nickname;
		private string profileImgUrl;
		private string phoneNumber;
		private string code;
		private bool? use;
		private bool? appFriendOnly;
		private bool? ppFriendOnly;
		/// <summary>
		/// A score of 0 is still sent as "0", because Build tests HasValue and not the number
		/// itself.
		/// </summary>
		private long? score;
		private string itemTitle;
		private int? start;
		private int? size;
		private bool? newFriend;
		/// <summary>
		/// Holds the enum's name as text, filled only by Provider, so Build treats it like any
		/// other string and skips it when null or empty.
		/// </summary>
		private string provider;
		private string providerClientId;
		private string providerUserSrl;
		private string providerAccessToken;
		private string providerRefreshToken;
		private string ci;
		private string ciIssueDate;
		private bool? ad;
		private bool? adNight;
		private string memberCi;
		private long? chosenMemberId;
		private bool? mobSvc;
		private bool? privacy;
		private string offline;
		private bool? isForce;
		private string gender;
		private long? districtSrl;
		private long? countySrl;
		private int? depth;

		/// <summary>
		/// For calls authenticated by access token; app credentials can still be added through the
		/// setters.
		/// </summary>
		public ParamBuilder(string accessToken) {
			// Only the token is set here; every other string stays null and is left out by Build
			// unless its setter is called.
			this.accessToken = accessToken;
		}
		/// <summary>
		/// For calls authenticated by app credentials.
		/// </summary>
		public ParamBuilder(string appId, string appKey, string appSecret) {
			// No access token is stored, so Build sends no access_token key unless AccessToken is
			// called as well.
			this.appId = appId;
			this.appKey = appKey;
			this.appSecret = appSecret;
		}
		/// <summary>
		/// Passing null or an empty string here makes Build omit app_id, so the string setters can
		/// also clear a value set earlier, including one set by the constructor.
		/// </summary>
		public ParamBuilder AppId(string appId) {
			this.appId = appId;
			return this;
		}
		public ParamBuilder AppKey(string appKey) {
			this.appKey = appKey;
			return this;
		}
		public ParamBuilder AppSecret(string appSecret) {
			this.appSecret = appSecret;
			return this;
		}
		public ParamBuilder AppVersion(string appVersion) {
			this.appVersion = appVersion;
			return this;
		}
		public ParamBuilder Udid(string udid) {
			this.udid = udid;
			return this;
		}
		public ParamBuilder AccessToken(string accessToken) {
			this.accessToken = accessToken;
			return this;
		}
		public ParamBuilder Email(string email) {
			this.email = email;
			return this;
		}
		public ParamBuilder Password(string password) {
			this.password = password;
			return this;
		}
		public ParamBuilder OsVersion(string osVersion) {
			this.osVersion = osVersion;
			return this;
		}
		public ParamBuilder DeviceCd(Constants.DeviceCd deviceCd) {
			this.deviceCd = deviceCd;
			return this;
		}
		public ParamBuilder Locale(Constants.Locale locale) {
			this.locale = locale;
			return this;
		}
		/// <summary>
		/// The parameter is a plain bool, so once any boolean setter has been called its key cannot
		/// be removed again, only switched between true and false.
		/// </summary>
		public ParamBuilder Jailbreak(bool jailbreak) {
			this.jailbreak = jailbreak;
			return this;
		}
		public ParamBuilder ExtraInfo(string extraInfo) {
			this.extraInfo = extraInfo;
			return this;
		}
		public ParamBuilder DeviceToken(string deviceToken) {
			this.deviceToken = deviceToken;
			return this;
		}
		public ParamBuilder InappId(string inappId) {
			this.inappId = inappId;
			return this;
		}
		public ParamBuilder CheckFirst(bool checkFirst) {
			this.checkFirst = checkFirst;
			return this;
		}
		public ParamBuilder Receipt(string receipt) {
			this.receipt = receipt;
			return this;
		}
		public ParamBuilder ProductId(string productId) {
			this.productId = productId;
			return this;
		}
		public ParamBuilder PayId(string payId) {
			this.payId = payId;
			return this;
		}
		public ParamBuilder ExternAccessToken(string externAccessToken) {
			this.externAccessToken = externAccessToken;
			return this;
		}
		public ParamBuilder MemberId(string memberId) {
			this.memberId = memberId;
			return this;
		}
		public ParamBuilder MemberIds(string memberIds) {
			this.memberIds = memberIds;
			return this;
		}
		/// <summary>
		/// Feeds the "member_ids" key, while MemberIds feeds "memberIds"; callers pick the setter
		/// by the key the request expects.
		/// </summary>
		public ParamBuilder Member_Ids(string member_ids) {
			this.member_ids = member_ids;
			return this;
		}
		public ParamBuilder Allow(bool allow) {
			this.allow = allow;
			return this;
		}
		public ParamBuilder Message(string message) {
			this.message = message;
			return this;
		}
		public ParamBuilder Nickname(string nickname) {
			this.nickname = nickname;
			return this;
		}
		public ParamBuilder ProfileImgUrl(string profileImgUrl) {
			this.profileImgUrl = profileImgUrl;
			return this;
		}
		public ParamBuilder PhoneNumber(string phoneNumber) {
			this.phoneNumber = phoneNumber;
			return this;
		}
		public ParamBuilder Code(string code) {
			this.code = code;
			return this;
		}
		public ParamBuilder Use(bool use) {
			this.use = use;
			return this;
		}
		public ParamBuilder AppFriendOnly(bool appFriendOnly) {
			this.appFriendOnly = appFriendOnly;
			return this;
		}
		public ParamBuilder PPFriendOnly(bool ppFriendOnly) {
			this.ppFriendOnly = ppFriendOnly;
			return this;
		}
		/// <summary>
		/// Stored as long and written as decimal text by Build; there is no range check, so
		/// negative values pass through.
		/// </summary>
		public ParamBuilder Score(long score) {
			this.score = score;
			return this;
		}
		public ParamBuilder ItemTitle(string itemTitle) {
			this.itemTitle = itemTitle;
			return this;
		}
		/// <summary>
		/// Start and Size take plain ints with no validation; Start(0) is sent as "0" because only
		/// HasValue is tested.
		/// </summary>
		public ParamBuilder Start(int start) {
			this.start = start;
			return this;
		}
		public ParamBuilder Size(int size) {
			this.size = size;
			return this;
		}
		public ParamBuilder NewFriend(bool newFriend) {
			this.newFriend = newFriend;
			return this;
		}
		/// <summary>
		/// Stores the enum name, not its numeric value, so renaming an enum member changes what is
		/// sent.
		/// </summary>
		public ParamBuilder Provider(Constants.ServiceProvider provider) {
			// For a value with no named member, ToString gives its number, so the provider key
			// would carry digits.
			this.provider = provider.ToString();
			return this;
		}
		public ParamBuilder ProviderClientId(string providerClientId) {
			this.providerClientId = providerClientId;
			return this;
		}
		public ParamBuilder ProviderUserSrl(string providerUserSrl) {
			this.providerUserSrl = providerUserSrl;
			return this;
		}
		public ParamBuilder ProviderAccessToken(string providerAccessToken) {
			this.providerAccessToken = providerAccessToken;
			return this;
		}
		/// <summary>
		/// The method name is spelled differently from the field it sets; callers must use this
		/// spelling.
		/// </summary>
		public ParamBuilder ProviderRefershToken(string providerRefreshToken) {
			this.providerRefreshToken = providerRefreshToken;
			return this;
		}
		public ParamBuilder Ci(string ci) {
			this.ci = ci;
			return this;
		}
		public ParamBuilder CiIssueDate(string ciIssueDate) {
			this.ciIssueDate = ciIssueDate;
			return this;
		}
		public ParamBuilder Ad(bool ad) {
			this.ad = ad;
			return this;
		}
		public ParamBuilder AdNight(bool adNight) {
			this.adNight = adNight;
			return this;
		}
		public ParamBuilder MemberCi(string memberCi) {
			this.memberCi = memberCi;
			return this;
		}
		public ParamBuilder ChosenMemberId(long chosenMemberId) {
			this.chosenMemberId = chosenMemberId;
			return this;
		}
		public ParamBuilder MobSvc(bool mobSvc) {
			this.mobSvc = mobSvc;
			return this;
		}
		public ParamBuilder Privacy(bool privacy) {
			this.privacy = privacy;
			return this;
		}
		public ParamBuilder Offline(string offline) {
			this.offline = offline;
			return this;
		}
		public ParamBuilder IsForce(bool isForce) {
			this.isForce = isForce;
			return this;
		}
		public ParamBuilder Gender(string gender) {
			this.gender = gender;
			return this;
		}
		public ParamBuilder DistrictSrl(long districtSrl) {
			this.districtSrl = districtSrl;
			return this;
		}
		public ParamBuilder CountySrl(long countySrl) {
			this.countySrl = countySrl;
			return this;
		}
		public ParamBuilder Depth(int depth) {
			this.depth = depth;
			return this;
		}

		/// <summary>
		/// Builds a new dictionary on every call, so the result can be changed without touching the
		/// builder. String values are left out when null or empty. Nullable values are left out
		/// when never set. Each key is added at most once, so Add cannot throw on a duplicate.
		/// </summary>
		public IDictionary<string, string> Build() {
            // Despite its name, this local is the result dictionary itself, returned as is; it
            // uses the default string comparer, so keys are case-sensitive.
            var builder = new Dictionary<string, string>();

            // Each string field follows the same rule: AppId("") or AppId(null) gives no "app_id"
            // key, while AppId("x") gives "app_id" = "x".
            if (!string.IsNullOrEmpty(appId))
            {
                builder.Add("app_id", appId);
            }
            if (!string.IsNullOrEmpty(appKey))
            {
                builder.Add("app_key", appKey);
            }
            if (!string.IsNullOrEmpty(appSecret))
            {
                builder.Add("app_secret", appSecret);
            }
            if (!string.IsNullOrEmpty(appVersion))
            {
                // Several keys differ from their field names (appVersion to app_ver, osVersion to
                // os_ver, password to passwd); the key strings, not the field names, are what the
                // request carries.
                builder.Add("app_ver", appVersion);
            }
            if (!string.IsNullOrEmpty(udid))
            {
                builder.Add("udid", udid);
            }
            if (!string.IsNullOrEmpty(accessToken))
            {
                builder.Add("access_token", accessToken);
            }
            if (!string.IsNullOrEmpty(email))
            {
                builder.Add("email", email);
            }
            if (!string.IsNullOrEmpty(password))
            {
                builder.Add("passwd", password);
            }
            if (!string.IsNullOrEmpty(osVersion))
            {
                builder.Add("os_ver", osVersion);
            }
            // These two keys are always present. If DeviceCd or Locale was never called, the
            // enum's default value is sent by name, or as "0" when no member has that value.
            builder.Add("device_cd", deviceCd.ToString());
            builder.Add("locale", locale.ToString());

            // Booleans are encoded per key, and the encodings differ, so follow the existing key
            // when adding one. Most keys use "Y"/"N".
            if (jailbreak.HasValue)
            {
                // For example, Jailbreak(true) gives "jailbreak_yn" = "Y", and Jailbreak(false)
                // gives "N".
                builder.Add("jailbreak_yn", jailbreak.Value ? "Y" : "N");
            }
            if (!string.IsNullOrEmpty(extraInfo))
            {
                builder.Add("extra_info", extraInfo);
            }
            if (!string.IsNullOrEmpty(deviceToken))
            {
                builder.Add("device_token", deviceToken);
            }
            if (!string.IsNullOrEmpty(inappId))
            {
                builder.Add("inapp_id", inappId);
            }
            if (checkFirst.HasValue)
            {
                // Same Y/N rule as jailbreak_yn: CheckFirst(false) sends "N" instead of dropping
                // the key.
                builder.Add("check_first_yn", checkFirst.Value ? "Y" : "N");
            }
            if (!string.IsNullOrEmpty(receipt))
            {
                builder.Add("receipt", receipt);
            }
            if (!string.IsNullOrEmpty(productId))
            {
                builder.Add("product_id", productId);
            }
            if (!string.IsNullOrEmpty(payId))
            {
                builder.Add("pay_id", payId);
            }
            if (!string.IsNullOrEmpty(externAccessToken))
            {
                builder.Add("extern_access_token", externAccessToken);
            }
            if (!string.IsNullOrEmpty(memberId))
            {
                builder.Add("member_id", memberId);
            }
            // "memberIds" and "member_ids" are separate keys fed by separate setters; both are
            // sent when both are set.
            if (!string.IsNullOrEmpty(memberIds))
            {
                builder.Add("memberIds", memberIds);
            }
            if (!string.IsNullOrEmpty(member_ids))
            {
                builder.Add("member_ids", member_ids);
            }
            if (allow.HasValue)
            {
                // Sends the .NET bool text "True"/"False" rather than Y/N.
                builder.Add("allow", allow.ToString());
            }

            if (!string.IsNullOrEmpty(message))
            {
                builder.Add("message", message);
            }
            if (!string.IsNullOrEmpty(nickname))
            {
                builder.Add("nickname", nickname);
            }
            if (!string.IsNullOrEmpty(profileImgUrl))
            {
                builder.Add("profile_img_url", profileImgUrl);
            }
            if (!string.IsNullOrEmpty(phoneNumber))
            {
                builder.Add("phone_number", phoneNumber);
            }
            if (!string.IsNullOrEmpty(code))
            {
                builder.Add("code", code);
            }
            if (use.HasValue)
            {
                // Also sends "True"/"False".
                builder.Add("use", use.ToString());
            }
            if (appFriendOnly.HasValue)
            {
                // This key alone uses "1"/"0" rather than Y/N.
                builder.Add("app_friend_only", appFriendOnly.Value ? "1" : "0");
            }
            if (ppFriendOnly.HasValue)
            {
                // This key uses Y/N even though the similarly named app_friend_only above uses
                // 1/0.
                builder.Add("pp_friend_only", ppFriendOnly.Value ? "Y" : "N");
            }
            if (score.HasValue)
            {
                // Numbers are written with ToString under the current culture. For example, a
                // score of 1500 becomes "1500".
                builder.Add("score", score.ToString());
            }
            if (!string.IsNullOrEmpty(itemTitle))
            {
                builder.Add("item_title", itemTitle);
            }
            if (start.HasValue)
            {
                // start and size go through Nullable ToString, which gives the number's text, for
                // example Start(20) and Size(10) give "20" and "10".
                builder.Add("start", start.ToString());
            }
            if (size.HasValue)
            {
                builder.Add("size", size.ToString());
            }
            if (newFriend.HasValue)
            {
                // Y/N like most booleans, though the key has no _yn suffix.
                builder.Add("new_friend", newFriend.Value ? "Y" : "N");
            }
            if (!string.IsNullOrEmpty(provider))
            {
                // Carries the enum name stored by Provider, so its text depends on how the enum
                // member is spelled.
                builder.Add("provider", provider);
            }
            if (!string.IsNullOrEmpty(providerClientId))
            {
                builder.Add("provider_client_id", providerClientId);
            }
            if (!string.IsNullOrEmpty(providerUserSrl))
            {
                builder.Add("provider_user_srl", providerUserSrl);
            }
            if (!string.IsNullOrEmpty(providerAccessToken))
            {
                builder.Add("provider_access_token", providerAccessToken);
            }
            if (!string.IsNullOrEmpty(providerRefreshToken))
            {
                // Filled only through ProviderRefershToken, the one setter for this field.
                builder.Add("provider_refresh_token", providerRefreshToken);
            }
            if (!string.IsNullOrEmpty(ci))
            {
                builder.Add("ci", ci);
            }
            if (!string.IsNullOrEmpty(ciIssueDate))
            {
                builder.Add("ci_issue_date", ciIssueDate);
            }
            if (ad.HasValue)
            {
                // ad_yn and ad_night_yn are separate keys; setting one never sets or clears the
                // other.
                builder.Add("ad_yn", ad.Value ? "Y" : "N");
            }
            if (adNight.HasValue)
            {
                builder.Add("ad_night_yn", adNight.Value ? "Y" : "N");
            }
            if (!string.IsNullOrEmpty(memberCi))
            {
                builder.Add("member_ci", memberCi);
            }
            if (chosenMemberId.HasValue)
            {
                // This member id is a long written as decimal text, while member_id above is
                // passed through as a string.
                builder.Add("chosen_member_id", chosenMemberId.ToString());
            }
            if (mobSvc.HasValue)
            {
                // mob_svc_yn and privacy_yn follow the usual Y/N rule and appear only after their
                // setters have been called.
                builder.Add("mob_svc_yn", mobSvc.Value ? "Y" : "N");
            }
            if (privacy.HasValue)
            {
                builder.Add("privacy_yn", privacy.Value ? "Y" : "N");
            }

            if (!string.IsNullOrEmpty(offline))
            {
                // offline is a string, not a boolean, so it is passed through as given with no Y/N
                // encoding.
                builder.Add("offline", offline);
            }
            if (isForce.HasValue)
            {
                // Y/N encoding like the _yn keys, although this key has no suffix.
                builder.Add("is_force", isForce.Value ? "Y" : "N");
            }
            if (!string.IsNullOrEmpty(gender))
            {
                builder.Add("gender", gender);
            }
            if (districtSrl.HasValue)
            {
                // district_srl, county_srl and depth are numbers written as decimal text, each
                // sent only when its setter was called, zero included.
                builder.Add("district_srl", districtSrl.ToString());
            }
            if (countySrl.HasValue)
            {
                builder.Add("county_srl", countySrl.ToString());
            }
            if (depth.HasValue)
            {
                builder.Add("depth", depth.ToString());
            }

            // The caller gets the only reference to this dictionary; later setter calls do not
            // change it, and a new one is needed to see them.
            return builder;
		}
	}
}
