/*
 * Collects optional request parameters as nullable properties and flattens them into a
 * string-to-string dictionary whose keys are the wire names the rest of the SDK sends. A caller
 * fills in only the properties a given call needs and then calls ToDictionary. That method checks
 * each property in turn and adds a key only when the value is set: strings must be non-null and
 * non-empty, and nullable values must be non-null. Values are always strings. Booleans use one of
 * three encodings depending on the key ("Y"/"N", "1"/"0" or "True"/"False"), and enums and numbers
 * use their ToString text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

namespace SelleDor
{
    namespace Unity
    {
        /// <summary>
        /// Every property is a reference type or a nullable value type, so each one starts as null,
        /// which ToDictionary treats as "not set". A false, 0 or enum value that has been assigned
        /// is therefore sent, while an unassigned one is left out.
        /// </summary>
        internal sealed class PPParams
        {
            /// <summary>
            /// Has no setup of its own; instances are expected to be filled through property
            /// setters or an object initializer before ToDictionary is called.
            /// </summary>
            public PPParams(){}
            /* Public Property */
            public int? appId { get; set; }
            public string appKey { get; set; }
            public string appSecret { get; set; }
            public string appVersion { get; set; }
            public string udid { get; set; }
            public string accessToken { get; set; }
            public string checkToken { get; set; }
            public string email { get; set; }
            /// <summary>
            /// Goes out under the key "passwd", not "password", so searching the dictionary for the
            /// property name will not find it.
            /// </summary>
            public string password { get; set; }
            public string osVersion { get; set; }
            /// <summary>
            /// The four Constants enum properties here, together with provider and platformCd
            /// below, are sent as the text from ToString. For a defined member that is the member
            /// name, not its numeric value, so renaming an enum member changes what is sent.
            /// </summary>
            public Constants.DeviceCd? deviceCd { get; set; }
            public Constants.LocalCd? localCd { get; set; }
            public Constants.SnsCd? snsCd { get; set; }
            public Constants.Locale? locale { get; set; }
            /// <summary>
            /// Sent as "jailbreak_yn" with "Y" or "N". Most other bool? flags use the same "Y"/"N"
            /// form, but not all; check the matching branch in ToDictionary before assuming an
            /// encoding.
            /// </summary>
            public bool? jailbreak { get; set; }
            public string extraInfo { get; set; }
            public string deviceToken { get; set; }
            public string inappId { get; set; }
            public bool? checkFirst { get; set; }
            public string receipt { get; set; }
            public string productId { get; set; }
            public string payId { get; set; }
            public string externUserSrl { get; set; }
            public string externNickname { get; set; }
            public string externProfileImgUrl { get; set; }
            public string externAccessToken { get; set; }
            public string externAccessTokenSecret { get; set; }
            public string memberId { get; set; }
            /// <summary>
            /// memberIds and member_ids are separate properties with separate keys ("memberIds" and
            /// "member_ids"). If both are set, both keys are sent.
            /// </summary>
            public string memberIds { get; set; }
            public string member_ids { get; set; }
            /// <summary>
            /// Sent as bool.ToString text, so the value is "True" or "False" with a capital first
            /// letter, not "Y"/"N".
            /// </summary>
            public bool? allow { get; set; }
            public string message { get; set; }
            public string nickname { get; set; }
            public string profileImgUrl { get; set; }
            public string phoneNumber { get; set; }
            public string code { get; set; }
            public bool? use { get; set; }
            /// <summary>
            /// Unlike the neighbouring flags, this one is encoded as "1"/"0". ppFriendOnly, just
            /// below, uses "Y"/"N".
            /// </summary>
            public bool? appFriendOnly { get; set; }
            public bool? ppFriendOnly { get; set; }
            /// <summary>
            /// A long? so large scores are not truncated; it is sent as its decimal text, for
            /// example 1500 becomes "1500".
            /// </summary>
            public long? score { get; set; }
            public string itemTitle { get; set; }
            public int? start { get; set; }
            public int? size { get; set; }
            public bool? newFriend { get; set; }
            public Constants.ServiceProvider? provider { get; set; }
            public string providerClientId { get; set; }
            public string providerUserSrl { get; set; }
            public string providerAccessToken { get; set; }
            public string providerRefreshToken { get; set; }
            public string ci { get; set; }
            public string ciIssueDate { get; set; }
            public bool? ad { get; set; }
            public bool? adNight { get; set; }
            public string memberCi { get; set; }
            public long? chosenMemberId { get; set; }
            public bool? mobSvc { get; set; }
            public bool? privacy { get; set; }
            public string offline { get; set; }
            public bool? isForce { get; set; }
            public string gender { get; set; }
            public long? districtSrl { get; set; }
            public long? countySrl { get; set; }
            public int? depth { get; set; }
            public bool? agreeMarketing { get; set; }
            public bool? agreeMobileService { get; set; }
            public bool? agreeBribevel { get; set; }
            /// <summary>
            /// Sent under the key "agree_privacy_yn" with "Y"/"N"; the property name and the key
            /// are spelled differently.
            /// </summary>
            public bool? agreePrivary { get; set; }
            public string token { get; set; }
            public string packageList { get; set; }
            public string imei { get; set; }
            public string option1 { get; set; }
            public string option2 { get; set; }
            public string option3 { get; set; }
            public string option4 { get; set; }
            public string option5 { get; set; }
            public string captcha { get; set; }
            public string feeling { get; set; }
            public string accountSrl { get; set; }
            public bool? merge { get; set; }
            public string version { get; set; }
            public Constants.PlatformCd? platformCd { get; set; }
            public bool? adTermsAgree { get; set; }
            public bool? adNightAgree { get; set; }
            /// <summary>
            /// storeId, tid, userPayload, signedData, data, gameAuth and referrer keep camelCase
            /// keys on the wire, unlike the snake_case keys used for most other properties.
            /// </summary>
            public string storeId { get; set; }
            public string tid { get; set; }
            public string userPayload { get; set; }
            public string signedData { get; set; }
            public string data { get; set; }
            public string gameAuth { get; set; }
            public string referrer { get; set; }
            public string deviceId { get; set; }
            /// <summary>
            /// isReview, rewardOnly, block, useYn, deletePp and deleteContact are sent as
            /// "True"/"False" text, not "Y"/"N", even where the key ends in "_yn".
            /// </summary>
            public bool? isReview { get; set; }
            public bool? rewardOnly { get; set; }
            public string rewardId { get; set; }
            public string snsUserSrl { get; set; }
            public bool? block { get; set; }
            public bool? useYn { get; set; }
            public bool? deletePp { get; set; }
            public bool? deleteContact { get; set; }
            public string url { get; set; }
            public string trackingId { get; set; }
            public string category { get; set; }
            public string action { get; set; }
            /* Public Property */

            public IDictionary<string, string> ToDictionary()
            {
                // A new dictionary is built on each call, and every value put in it is an
                // immutable string. Changing a property after the call therefore does not alter a
                // dictionary already returned.
                IDictionary<string, string> hash = new Dictionary<string, string>();

                // Only a null check is made, so appId = 0 is still sent as "0".
                if (appId != null)
                {
                    // Nullable<int>.ToString returns the number's text when a value is present;
                    // for example, appId = 42 gives "app_id" = "42".
                    hash.Add("app_id", appId.ToString());
                }

                // IsNullOrEmpty treats "" the same as null, so there is no way to send an empty
                // string for any string property; it is simply left out.
                if (!String.IsNullOrEmpty(appKey))
                {
                    hash.Add("app_key", appKey);
                }

                if (!String.IsNullOrEmpty(appSecret))
                {
                    hash.Add("app_secret", appSecret);
                }

                if (!String.IsNullOrEmpty(appVersion))
                {
                    hash.Add("app_ver", appVersion);
                }

                if (!String.IsNullOrEmpty(udid))
                {
                    hash.Add("udid", udid);
                }

                if (!String.IsNullOrEmpty(accessToken))
                {
                    hash.Add("access_token", accessToken);
                }

                if (!String.IsNullOrEmpty(checkToken))
                {
                    hash.Add("check_token", checkToken);
                }

                if (!String.IsNullOrEmpty(email))
                {
                    hash.Add("email", email);
                }

                if (!String.IsNullOrEmpty(password))
                {
                    // The password is added as given, with no encoding, under "passwd".
                    hash.Add("passwd", password);
                }

                if (!String.IsNullOrEmpty(osVersion))
                {
                    hash.Add("os_ver", osVersion);
                }

                if (deviceCd != null)
                {
                    // Nullable enum ToString yields the member name when the value is a defined
                    // member, so the server receives a name rather than the underlying number.
                    hash.Add("device_cd", deviceCd.ToString());
                }

                if (localCd != null)
                {
                    hash.Add("local_cd", localCd.ToString());
                }

                if (snsCd != null)
                {
                    hash.Add("sns_cd", snsCd.ToString());
                }

                if (locale != null)
                {
                    hash.Add ("locale", locale.ToString ());
                }

                if (jailbreak != null)
                {
                    // The cast cannot fail because the null check above has passed. true becomes
                    // "Y" and false becomes "N", so an explicit false is still sent.
                    hash.Add("jailbreak_yn", ((bool) jailbreak) ? "Y" : "N");
                }

                if (!String.IsNullOrEmpty(extraInfo))
                {
                    hash.Add("extra_info", extraInfo);
                }
                
                if (!String.IsNullOrEmpty(deviceToken))
                {
                    hash.Add("device_token", deviceToken);
                }

                if (!String.IsNullOrEmpty(inappId))
                {
                    hash.Add("inapp_id", inappId);
                }

                if (checkFirst != null)
                {
                    // Same "Y"/"N" pattern as jailbreak_yn. Each key literal in this method
                    // appears only once, which is why Add never meets a duplicate key here.
                    hash.Add("check_first_yn", ((bool)checkFirst) ? "Y" : "N");
                }
                
                if (!String.IsNullOrEmpty(receipt))
                {
                    hash.Add("receipt", receipt);
                }

                if (!String.IsNullOrEmpty(productId))
                {
                    hash.Add("product_id", productId);
                }
                
                if (!String.IsNullOrEmpty(payId))
                {
                    hash.Add("pay_id", payId);
                }

                if (!String.IsNullOrEmpty(externUserSrl))
                {
                    hash.Add("extern_user_srl", externUserSrl);
                }

                if (!String.IsNullOrEmpty(externNickname))
                {
                    hash.Add("extern_nickname", externNickname);
                }

                if (!String.IsNullOrEmpty(externProfileImgUrl))
                {
                    hash.Add("extern_profile_img_url", externProfileImgUrl);
                }

                if (!String.IsNullOrEmpty(externAccessToken))
                {
                    hash.Add("extern_access_token", externAccessToken);
                }

                if (!String.IsNullOrEmpty(externAccessTokenSecret))
                {
                    hash.Add("extern_access_token_secret", externAccessTokenSecret);
                }

                if (!String.IsNullOrEmpty(memberId))
                {
                    hash.Add("member_id", memberId);
                }

				if (!String.IsNullOrEmpty(memberIds))
				{
					// This key is camelCase, while the next branch adds the snake_case
					// "member_ids". The two are independent, and setting both sends both.
					hash.Add("memberIds", memberIds);
				}

				if (!String.IsNullOrEmpty(member_ids))
				{
					hash.Add("member_ids", member_ids);
				}

                if (allow != null)
                {
                    // bool? ToString gives "True" or "False". For example, allow = false produces
                    // "allow" = "False", not "N".
                    hash.Add("allow", allow.ToString());
                }

                if (!String.IsNullOrEmpty(message))
                {
                    hash.Add("message", message);
                }

                if (!String.IsNullOrEmpty(nickname))
                {
                    hash.Add("nickname", nickname);
                }

                if (!String.IsNullOrEmpty(profileImgUrl))
                {
                    hash.Add("profile_img_url", profileImgUrl);
                }

                if (!String.IsNullOrEmpty(phoneNumber))
                {
                    hash.Add("phone_number", phoneNumber);
                }

                if (!String.IsNullOrEmpty(code))
                {
                    hash.Add("code", code);
                }

                if (use != null)
                {
                    // Same "True"/"False" encoding as allow, under the key "use".
                    hash.Add("use", use.ToString());
                }

                if (appFriendOnly != null)
                {
                    // This is the only "1"/"0" encoding in the method: true gives "1" and false
                    // gives "0".
                    hash.Add("app_friend_only", ((bool)appFriendOnly) ? "1" : "0");
                }

                if (ppFriendOnly != null)
                {
                    // Uses "Y"/"N" even though the neighbouring app_friend_only uses "1"/"0".
                    hash.Add("pp_friend_only", ((bool)ppFriendOnly) ? "Y" : "N");
                }

                if (score != null)
                {
                    // score = 0 is non-null and is sent as "0"; only null omits the key.
                    hash.Add("score", score.ToString());
                }

                if (!String.IsNullOrEmpty(itemTitle))
                {
                    hash.Add("item_title", itemTitle);
                }

                if (start != null)
                {
                    // start and size are sent as decimal text whenever non-null, including 0 and
                    // negative values, with no range check here.
                    hash.Add("start", start.ToString());
                }

                if (size != null)
                {
                    hash.Add("size", size.ToString());
                }

                if (newFriend != null)
                {
                    hash.Add("new_friend", ((bool)newFriend) ? "Y" : "N");
                }

                if (provider != null)
                {
                    // Sent as the ServiceProvider member name from ToString, like the other enum
                    // properties.
                    hash.Add("provider", provider.ToString());
                }

                if (!String.IsNullOrEmpty(providerClientId))
                {
                    hash.Add("provider_client_id", providerClientId);
                }

                if (!String.IsNullOrEmpty(providerUserSrl))
                {
                    hash.Add("provider_user_srl", providerUserSrl);
                }

                if (!String.IsNullOrEmpty(providerAccessToken))
                {
                    hash.Add("provider_access_token", providerAccessToken);
                }

                if (!String.IsNullOrEmpty(providerRefreshToken))
                {
                    hash.Add("provider_refresh_token", providerRefreshToken);
                }

                if (!String.IsNullOrEmpty(ci))
                {
                    hash.Add("ci", ci);
                }

                if (!String.IsNullOrEmpty(ciIssueDate))
                {
                    hash.Add("ci_issue_date", ciIssueDate);
                }

                if (ad != null)
                {
                    hash.Add("ad_yn", ((bool) ad) ? "Y" : "N");
                }

                if (adNight != null)
                {
                    hash.Add("ad_night_yn", ((bool) adNight) ? "Y" : "N");
                }

                if (!String.IsNullOrEmpty(memberCi))
                {
                    hash.Add("member_ci", memberCi);
                }

                if (chosenMemberId != null)
                {
                    // A long? sent as decimal text. The related memberId is a string and goes
                    // through the empty-string check instead.
                    hash.Add("chosen_member_id", chosenMemberId.ToString());
                }

                if (mobSvc != null)
                {
                    hash.Add("mob_svc_yn", ((bool) mobSvc) ? "Y" : "N");
                }

                if (privacy != null)
                {
                    hash.Add("privacy_yn", ((bool) privacy) ? "Y" : "N");
                }

                if (!String.IsNullOrEmpty(offline))
                {
                    hash.Add("offline", offline);
                }

                if (isForce != null)
                {
                    // The key has no "_yn" suffix, but the value is still "Y"/"N".
                    hash.Add("is_force", ((bool) isForce) ? "Y" : "N");
                }
                
                if (!String.IsNullOrEmpty(gender))
                {
                    hash.Add("gender", gender);
                }

                if (districtSrl != null)
                {
                    // districtSrl, countySrl and depth are numeric and are sent as their decimal
                    // text whenever non-null.
                    hash.Add("district_srl", districtSrl.ToString());
                }

                if (countySrl != null)
                {
                    hash.Add("county_srl", countySrl.ToString());
                }

                if (depth != null)
                {
                    hash.Add("depth", depth.ToString());
                }

                if (agreeMarketing != null)
                {
                    hash.Add("agree_marketing_yn", ((bool) agreeMarketing) ? "Y" : "N");
                }

                if (agreeMobileService != null)
                {
                    hash.Add("agree_mobile_service_yn", ((bool) agreeMobileService) ? "Y" : "N");
                }

                if (agreeBribevel != null)
                {
                    hash.Add("agree_bribevel_yn", ((bool) agreeBribevel) ? "Y" : "N");
                }
                
                if (agreePrivary != null)
                {
                    // The key is spelled "agree_privacy_yn" while the property is agreePrivary.
                    // Renaming the property does not change the key, and vice versa.
                    hash.Add("agree_privacy_yn", ((bool) agreePrivary) ? "Y" : "N");
                }

                if (!String.IsNullOrEmpty(token))
                {
                    hash.Add("token", token);
                }
                
                if (!String.IsNullOrEmpty(packageList))
                {
                    hash.Add("package_list", packageList);
                }

                if (!String.IsNullOrEmpty(imei))
                {
                    hash.Add("imei", imei);
                }

                if (!String.IsNullOrEmpty(option1))
                {
                    // option1 through option5 map one-to-one to keys of the same names, and each
                    // is skipped independently when empty.
                    hash.Add("option1", option1);
                }
                
                if (!String.IsNullOrEmpty(option2))
                {
                    hash.Add("option2", option2);
                }

                if (!String.IsNullOrEmpty(option3))
                {
                    hash.Add("option3", option3);
                }

                if (!String.IsNullOrEmpty(option4))
                {
                    hash.Add("option4", option4);
                }

                if (!String.IsNullOrEmpty(option5))
                {
                    hash.Add("option5", option5);
                }

                if (!String.IsNullOrEmpty(captcha))
                {
                    hash.Add("captcha", captcha);
                }

                if (!String.IsNullOrEmpty(feeling))
                {
                    hash.Add("feeling", feeling);
                }

                if (!String.IsNullOrEmpty(accountSrl))
                {
                    hash.Add("account_srl", accountSrl);
                }

                if (merge != null)
                {
                    hash.Add("merge_yn", ((bool) merge) ? "Y" : "N");
                }

                if (!String.IsNullOrEmpty(version))
                {
                    hash.Add("version", version);
                }

                if (platformCd != null)
                {
                    // The PlatformCd member name is sent via ToString, as with the other enum
                    // properties.
                    hash.Add("platform_cd", platformCd.ToString());
                }

                if (adTermsAgree != null)
                {
                    // ad_terms_agree_yn and ad_night_agree_yn are separate keys from ad_yn and
                    // ad_night_yn above, so all four can be present in one request.
                    hash.Add("ad_terms_agree_yn", ((bool) adTermsAgree) ? "Y" : "N");
                }

                if (adNightAgree != null)
                {
                    hash.Add("ad_night_agree_yn", ((bool) adNightAgree) ? "Y" : "N");
                }

                if (!String.IsNullOrEmpty(storeId))
                {
                    // The key is camelCase "storeId", whereas the similar identifier deviceId
                    // further down goes out as snake_case "device_id".
                    hash.Add("storeId", storeId);
                }

                if (!String.IsNullOrEmpty(tid))
                {
                    hash.Add("tid", tid);
                }

                if (!String.IsNullOrEmpty(userPayload))
                {
                    hash.Add("userPayload", userPayload);
                }

                if (!String.IsNullOrEmpty(signedData))
                {
                    hash.Add("signedData", signedData);
                }

                if (!String.IsNullOrEmpty(data))
                {
                    hash.Add("data", data);
                }

                if (!String.IsNullOrEmpty(gameAuth))
                {
                    hash.Add("gameAuth", gameAuth);
                }

                if (!String.IsNullOrEmpty(referrer))
                {
                    hash.Add("referrer", referrer);
                }

                if (!String.IsNullOrEmpty(deviceId))
                {
                    hash.Add("device_id", deviceId);
                }

                if (isReview != null)
                {
                    // Calls Value.ToString directly, which gives the same "True"/"False" text as
                    // ToString on the nullable, since the null case has already been excluded.
                    hash.Add("is_review", isReview.Value.ToString());
                }

                if (rewardOnly != null)
                {
                    hash.Add("reward_only", rewardOnly.Value.ToString());
                }

                if (!String.IsNullOrEmpty(rewardId))
                {
                    hash.Add("reward_id", rewardId);
                }

                if (!String.IsNullOrEmpty(snsUserSrl))
                {
                    hash.Add("sns_user_srl", snsUserSrl);
                }

                if (block != null)
                {
                    hash.Add("block", block.Value.ToString());
                }

                if (useYn != null)
                {
                    // The key ends in "_yn", but the value is "True" or "False", not "Y"/"N".
                    hash.Add("use_yn", useYn.Value.ToString());
                }

                if (deletePp != null)
                {
                    hash.Add("delete_pp", deletePp.Value.ToString());
                }

                if (deleteContact != null)
                {
                    hash.Add("delete_contact", deleteContact.Value.ToString());
                }

                if (!String.IsNullOrEmpty(url))
                {
                    hash.Add("url", url);
                }

                if (!String.IsNullOrEmpty(trackingId))
                {
                    hash.Add("tracking_id", trackingId);
                }

                if (!String.IsNullOrEmpty(category))
                {
                    hash.Add("category", category);
                }

                if (!String.IsNullOrEmpty(action))
                {
                    hash.Add("action", action);
                }

                // Returns an empty dictionary when no property is set. Key order in a Dictionary
                // is not something callers should rely on.
                return hash;
            }
        }
    }
}
