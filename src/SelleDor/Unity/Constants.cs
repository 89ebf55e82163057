using System;
using System.Collections.Generic;
using UnityEngine;
using SelleDor.Unity;

namespace SelleDor.Unity
{
    /// <summary>
    /// Static holder for the kit's shared keys, codes and canned replies. The static constructor
    /// builds the RESPONSE_* strings, so any use of a member of this class makes those strings
    /// ready first.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Name string for the SelleDor object. Changing it changes the name every user of this
        /// constant looks up.
        /// </summary>
        public const string SELLEDOR_OBJECT = "SelleDor";

        #region Android
        public static class Android
        {
            /// <summary>
            /// Members have no explicit values, so each one's integer is its position. Inserting or
            /// reordering members shifts the values of later members for any caller that casts to
            /// int.
            /// </summary>
            public enum ScreenOrientation
            {
                LANDSCAPE,
                PORTRAIT,
                SENSOR_LANDSCAPE
            }

            /// <summary>
            /// Implicit values from 0 in declaration order, so GOOGLEPLAY is 0. Add new markets at
            /// the end so existing integers stay the same.
            /// </summary>
            public enum Market
            {
                GOOGLEPLAY,
                TSTORE,
                OLLEHMARKET,
                OZSTORE,
                NSTORE
            }

            /// <summary>
            /// Implicit values in declaration order. Members take the name of each permission, so
            /// any caller that turns a member into a string through ToString depends on the exact
            /// spelling.
            /// </summary>
            public enum Permission
            {
                READ_CALENDAR,
                WRITE_CALENDAR,
                CAMERA,
                READ_CONTACTS,
                WRITE_CONTACTS,
                GET_ACCOUNTS,
                ACCESS_FINE_LOCATION,
                ACCESS_COARSE_LOCATION,
                RECORD_AUDIO,
                READ_PHONE_STATE,
                CALL_PHONE,
                READ_CALL_LOG,
                WRITE_CALL_LOG,
                ADD_VOICEMAIL,
                USE_SIP,
                PROCESS_OUTGOING_CALLS,
                BODY_SENSORS,
                SEND_SMS,
                RECEIVE_SMS,
                READ_SMS,
                RECEIVE_WAP_PUSH,
                RECEIVE_MMS,
                READ_EXTERNAL_STORAGE,
                WRITE_EXTERNAL_STORAGE
            }
        }
        #endregion

        #region iOS
        public static class iOS
        {

            /// <summary>
            /// Each orientation takes its own bit, so any combination fits in one int and can be
            /// tested with bitwise AND.
            /// </summary>
            [Flags]
            public enum SupportedScreenOrientation
            {
                PORTRAIT = 1 << 0,   //UIInterfaceOrientationMaskPortrait
                PORTRAITUPSIDEDOWN = 1 << 1,    //UIInterfaceOrientationMaskPortraitUpsideDown
                LANDSCAPELEFT = 1 << 2,    //UIInterfaceOrientationMaskLandscapeLeft
                LANDSCAPERIGHT = 1 << 3,   //UIInterfaceOrientationMaskLandscapeRight
                /// <summary>
                /// The four bits do not overlap, so XOR gives the same result as OR here: 1 ^ 2 ^ 4
                /// ^ 8 = 15. Any new orientation must take its own bit and must be added here if
                /// ALL should still cover every orientation.
                /// </summary>
                ALL = (1 << 0) ^ (1 << 1) ^ (1 << 2) ^ (1 << 3)
            }

            /// <summary>
            /// Values are set to the version numbers (2 and 3), so casting to int gives the version
            /// itself and not an ordinal.
            /// </summary>
            public enum PurchaseVersion
            {
                V2 = 2,
                V3 = 3
            }
        }
        #endregion

        #region Callback
        /// <summary>
        /// Each value is the same as its member name. Callers compare these strings exactly, so a
        /// rename must keep the string value unless every matching side changes with it.
        /// </summary>
        public static class Callbacks
        {
            public const string onLogin = "onLogin";
            public const string onLoginFail = "onLoginFail";
            public const string onLogout = "onLogout";
            public const string onLogoutFail = "onLogoutFail";
            public const string onPurchase = "onPurchase";
            public const string onPurchaseFail = "onPurchaseFail";
            public const string onRestoreCompletedPurchases = "onRestoreCompletedPurchases";
            public const string onRestoreCompletedPurchasesFail = "onRestoreCompletedPurchasesFail";
            public const string onRequest = "onRequest";
            public const string onRequestFail = "onRequestFail";
            public const string onExportContacts = "onExportContacts";
            public const string onExportContactsFail = "onExportContactsFail";
            public const string onSendInvitation = "onSendInvitation";
            public const string onSendInvitationFail = "onSendInvitationFail";
            public const string onCheckUseServerSMS = "onCheckUseServerSMS";
            public const string onCheckUseServerSMSFail = "onCheckUseServerSMSFail";
            public const string onShareInvitation = "onShareInvitation";
            public const string onShareInvitationFail = "onShareInvitationFail";
            public const string onProfile = "onProfile";
            public const string onProfileFail = "onProfileFail";
            public const string onProfileAll = "onProfileAll";
            public const string onProfileAllFail = "onProfileAllFail";
            public const string onUnregisterAnonymousUser = "onUnregisterAnonymousUser";
            public const string onUnregisterAnonymousUserFail = "onUnregisterAnonymousUserFail";

            //2.5.16. 대표정책 동의 여부 확인 (t_507)
            public const string onCheckPublisherPolicy = "onCheckPublisherPolicy";
            /// <summary>
            /// Every operation comes as a pair: the success name, and the same name with "Fail"
            /// added.
            /// </summary>
            public const string onCheckPublisherPolicyFail = "onCheckPublisherPolicyFail";
            public const string onCheckDeviceContacts = "onCheckDeviceContacts";
            public const string onCheckDeviceContactsFail = "onCheckDeviceContactsFail";
            public const string onMemberApproved = "onMemberApproved";
            public const string onMemberApprovedFail = "onMemberApprovedFail";
            public const string onGrantPermissions = "onGrantPermissions";
            public const string onGrantPermissionsFail = "onGrantPermissionsFail";

            /// <summary>
            /// These four events have no matching "Fail" name.
            /// </summary>
            public const string onPushReceived = "onPushReceived";
            public const string onPushClicked = "onPushClicked";
            public const string onNewbie = "onNewbie";
            public const string onProfileChange = "onProfileChange";

            //2.2.28. ViewClose (t_228)
            public const string onViewClose = "onViewClose";

            //2.5.70. Purchase 재시도 (t_570)
            public const string onRetryPurchase = "onRetryPurchase";
            /// <summary>
            /// The start and end names mark the two ends of one retry run for unfinished purchases.
            /// </summary>
            public const string onRetryUnfinishedPurchaseStart = "onRetryUnfinishedPurchaseStart";
            public const string onRetryUnfinishedPurchaseEnd = "onRetryUnfinishedPurchaseEnd";
            /// <summary>
            /// Carries a count rather than a success or failure, so it has no matching "Fail" name.
            /// </summary>
            public const string onUnfinishedPurchaseItemCount = "onUnfinishedPurchaseItemCount";
        }
        #endregion

        #region Common
        #region Enum
        /// <summary>
        /// Implicit values in declaration order, from KOR = 0 to GLOBAL = 3.
        /// </summary>
        public enum LocalCd
        {
            KOR,
            JPN,
            CHN,
            GLOBAL
        };

        /// <summary>
        /// Shares its first six names with DeviceCd, but is a separate type. The two convert only
        /// by name or by int, and PlatformCd has no WINPC.
        /// </summary>
        public enum PlatformCd
        {
            IPHONE,
            IPAD,
            ANDROID,
            WEB,
            WP,
            WINDOWS
        }

        public enum HttpMethod
        {
            POST,
            GET
        }

        /// <summary>
        /// WINPC comes last, so the first six integers match PlatformCd position for position.
        /// </summary>
        public enum DeviceCd
        {
            IPHONE,
            IPAD,
            ANDROID,
            WEB,
            WP,
            WINDOWS,
            WINPC
        }

        public enum Locale
        {
            KR,
            EN,
            JP
        }

        /// <summary>
        /// Only two levels. DEBUG = 0 and ERROR = 1.
        /// </summary>
        public enum LogLevel
        {
            DEBUG,
            ERROR
        }

        /// <summary>
        /// Implicit values. TQ was placed after REAL, so REAL stays 2.
        /// </summary>
        public enum TargetServer
        {
            DEV,
            QA,
            REAL,
            TQ
        }

        /// <summary>
        /// Bit flags, so more than one platform can be combined with OR. Any new platform needs the
        /// next free bit, which is 1 &lt;&lt; 5.
        /// </summary>
        [Flags]
        public enum SupportPlatform
        {
            PP_ANDROID = 1 << 0, //Android
            PP_IOS = 1 << 1, //iOS
            PP_WSA = 1 << 2, //Windows 8.1, Phone 8.1
            PP_WINDOWS = 1 << 3, //Windows 7. 8, 10
            PP_WEB = 1 << 4, // Web Platform Client JS SDK
        }

        /// <summary>
        /// Bit flags, same rule as SupportPlatform. The next free bit is 1 &lt;&lt; 5.
        /// </summary>
        [Flags]
        public enum SupportService
        {
            PP_GOOGLE = 1 << 0,
            PP_FACEBOOK = 1 << 1,
            PP_NAVER = 1 << 2,
            PP_KAKAO = 1 << 3,
            PP_BAND = 1 << 4
        }

        /// <summary>
        /// Implicit values in declaration order. CONTACT and SHARE sit among the networks, so the
        /// position of each member is its value. New codes belong at the end.
        /// </summary>
        public enum SnsCd
        {
            TWT,   //Twitter
            FB,    //Facebook
            GOOGLE,//Google
            WEIBO,   //Weibo
            KAIXIN,//KaiXin
            BRIBEVEL, //Bribevel
            RENREN,//Renren (Renren is the name of a leading social networking site in China.)
            CONTACT,
            KAKAO, //Kakao
            SHARE, // Share
            GOLFZON,      // Golfzon
            DAUM,      // Daum
            NAVER,     // Naver
            CASHSLIDE,    // 캐시슬라이드
            ITEMBAY,   // 아이템베이
            BAND,      // BAND
            MOBIRIX,   // 모비릭스
            GMARKET,   // G마켓
            BEATMUSIC,
            OKCASHBACK,   // OK캐쉬백
            TMONEY     // T머니
        }

        /// <summary>
        /// Members are lowercase, so ToString gives the lowercase keys gcm, apns and wns.
        /// </summary>
        public enum Push
        {
            gcm,    //Google
            apns,   //Apple
            wns     //Microsoft
        }

        /// <summary>
        /// Lowercase members, so ToString gives field names such as "nickname" directly.
        /// </summary>
        public enum ProfileType
        {
            nickname,
            gender,
            image,
            area
        }

        /// <summary>
        /// Values are set explicitly, with NONE = -1 for no view. Reordering members keeps the
        /// numbers, but changing a number changes which view is meant.
        /// </summary>
        public enum ViewKind
        {
            NONE = -1,
            DASHBOARD_LEADERBOARD_ACHIEVEMENT = 0,
            PROMOTION_BANNER = 1,
            INSPECTION_BANNER = 2,
            CUSTOMER_CENTER = 3,
            FRIEND_BLOCK = 4,
            PROFILE_CHANGE = 5
        }

        /// <summary>
        /// Lowercase names, so ToString gives provider strings such as "kakao".
        /// </summary>
        public enum ServiceProvider
        {
            facebook,
            google,
            naver,
            kakao,
            selledor,
            sns
        }

        /// <summary>
        /// Numeric codes come from the server. Every value is set explicitly, and the members are
        /// grouped by topic, not sorted by number. For example, API_ERR_EXEC = 300 comes after the
        /// 3000 block, and API_ERR_UNKNOWN = 999 comes last. Keep each number exactly as it is.
        /// </summary>
        public enum ErrorCode
        {
            API_OK = 0,                 // 오류 없음

            // 인증 관련
            API_ERR_AUTH_APP = 100,                     // 매개변수로 전달된 app_id 또는 app_key 값을 확인해 주세요,
            API_ERR_AUTH_SSN_NOT_AVAILABLE = 109,       // 2015.9.23. 반복적 가입자의 경우 탈퇴 후 2주간 재가입 금지 정책 추가
            API_ERR_AUTH_MEMBER = 110,                  // 인증 실패(아이디 또는 패스워드가 일치 하지 않습니다.	
            API_ERR_AUTH_ADULT = 111,                   // 성인인증을 완료한 사람만,
            API_ERR_AUTH_NEED_PASSWORD = 112,           // 비밀번호 설정이 필요한 계정,
            API_ERR_AUTH_NOT_ADULT = 113,               // 미성년자는,
            API_ERR_AUTH_REGISTER_REQUIRE = 114,          // 회원가입 필요,
            API_ERR_AUTH_EXCEED_SSN_LIMIT = 115,          // 인증횟수 초과,
            API_ERR_AUTH_ACCOUNT_MERGE_REQUIRE = 116,     // 추가정보 필요 (탈퇴 후 2주내에 재가입시 연결 된 SNS 계정 중 게임을 이용할 SNS계정을 선택해주세요)
            API_ERR_AUTH_SSN_PROVIDER_FAULT = 118,                  // 2015.12.11. 고객사 고유 식별 코드 불일치
            API_ERR_AUTH_SSN_PREVENTION = 119,          // 해당 기기에서 부정이용 사용자가 반복 가입하여 생성된 계정이 존재합니다.
            API_ERR_AUTH_ACCESS_TOKEN = 120,              // AccessToken 만료 또는 로그아웃 상태,	 2014.8.4. 신규 추가

            // 요청 관련
            API_ERR_REQUEST_VALIDATION = 121,           // API 요청에 대한 유효성 체크에 실패하였습니다.

            /// <summary>
            /// Code 122 is skipped. 123 is the next value after 121.
            /// </summary>
            API_ERR_GAME_MERGE_SUSPEND = 123,           // [2OFFICIAL] 합산요청 보류중 - 핑퐁으로 대기


            // 회원 관련
            API_ERR_REGISTER_DUP_ACCOUNT = 140,           // 이미 존재하는 계정,
            API_ERR_REGISTER_DUP_EMAIL = 141,             // 이미 존재하는 이메일, 파라미터에 email 인 경우,

            // 캐쉬 관련
            API_ERR_REQ_CASH_ACCOUNT_ALREADY_EXISTS = 151,       // [회원 가입시 캐쉬 계정 생성] 동일 계정으로 캐쉬 계정이 이미 존재
            API_ERR_REQ_CASH_NOT_EXISTS = 152,                   // [일반 충전/차감 혹은 현금으로만 충전/차감시 캐쉬 계정 조회] 요청한 값에 해당 하는 캐쉬 정보 없는 경우
            API_ERR_REQ_CASH_ONLY_CASH_AVALIABLE = 153,          // [현금 충전 변경 취소의 유효성 체크] 현금 충전 2차 실패 상태에 대해 현금 충전 변경 취소 시도
            API_ERR_EXEC_CASH_CHANGE_FAILED = 154,               // [현금 충전 변경] 1차, 또는 2차, 실패한 경우
            API_ERR_REQ_CASH_NOT_ONLY_CASH_AVALIABLE = 155,      // [일반 충전 변경 의 유효성 체크] 일반 충전 2차 성공 상태에 대해 일반 충전 변경 시도
            API_ERR_EXEC_CASH_CANCEL_FAILED = 156,               // [ 충전 변경 취소 ] 1차 실패, 또는 2차 취소 실패 경우
            API_ERR_REQ_CASH_SHORTAGE = 157,                     // [현재 잔액 및 요청한 금액 체크 ] 요청한 금액 보다 충전 금액이 적음
            API_ERR_REQ_CASH_NOT_EXIST_ACHIEVEMENT = 159,        // [업적에 해당하는 앱 캐쉬 또는 현금+캐쉬 정책 조회] 요청한 업적에 대한 적용되는 캐쉬 정책 정보 없음
            API_ERR_REQ_CASH_ACCOUNT_NOT_EXIST = 160,            // [요청한 회원의 캐쉬 계정 조회] 해당 회원의 선물 가능한 캐쉬 계정 정보 조회
            API_ERR_REQ_CASH_ALEADY_GIVEN_FOR_ACHIEVEMENT = 161, // [해당 회원의 업적 캐쉬 지급을 처리하는 전문 파라미터 중 캐쉬/현금 타입 유효성 체크] 해당 회원에게 해당 업적 달성에 대한 캐쉬 또는 현금이 이미 지급된 상태
            API_ERR_REQ_CASH_NOT_EXIST_ACHIEVEMENT_GIFT = 162,   // [업적 보상 정책 및 회원 별 업적 보상 상태 조회] 해당 업적에 대한 보상 정책이 비활성화 되거나 존재하지 않는 상태
            API_ERR_EXEC_CASH_ACHIEVEMENT_FAILED = 163,          // [업적 보상 지급 처리] 보상 정책의 수량 범위를 벗어나는 경우
            API_ERR_REQ_CASH_PRICE_LESS_THAN_ZERO = 164,          // [가격 0원 미만] 가격이 0원 미만
            API_ERR_EXEC_CASH_QUEST_FAILED = 165,               // [퀘스트 보상 지급 실패]


            // 퀘스트 관련
            API_ERR_REQ_DUP_QUEST = 181,                  // 이미 완료 했음
            API_ERR_REQ_DISABLED_QUEST = 182,             // 유효하지 않은 퀘스트임
            API_ERR_REQ_DISABLED_TYPE_QUEST = 183,        // 해당 type의 퀘스트는 disable 상태이므로 해당 type의 퀘스트 요청은 받지 않음
            API_ERR_REQ_NOT_EXIST_QUEST = 184,            // 해당 조건에 맞는 퀘스트가 존재하지 않음

            // 기타 파라메터류 문제
            API_ERR_REQ_WRONG = 200,                      // 잘못된 파라미터
            API_ERR_REQ_DUP_EMAIL = 201,                  // 파라미터 중 중복된 email
            API_ERR_REQ_DUP_NICKNAME = 202,               // 파라미터 중 이미 존재하는 닉네임

            API_ERR_REQ_SNS_REGISTER = 203,               // sns 메시지 보내기 처리 에러  200번 에러로 사용(지금은 rentrent에 에러처리 해놓음) 2012.05.16
            API_ERR_REQ_SNS_MAPPING_FRIENDS = 204,        // sns 친구 매핑 추가 에러 : challenge
            API_ERR_REQ_ALREADY_FRIEND = 205,             // challenge 이미 요청했거나 친구 관계인 경우의 빈 challenge는 SNS에 요청만 할 수 있음
            API_ERR_REQ_INVALID_NICKNAME = 206,           // 부적절 한 단어를 포함한 닉네임일 경우
            API_ERR_REQ_SNS_DUP_POST = 208,               // 2014.1.20. 중복된 SNS 요청 처리 시도시 (중복된 요청 상태는 2년이 지나면 재요청 가능해짐)

            API_ERR_REQ_DUP_ACHIEVEMENT = 211,            // 이미 완료한 업적임
            API_ERR_REQ_DISABLED_ACHIEVEMENT = 212,       // 비활성화 된 업적임
            API_ERR_REQ_NON_LOCK_ACHIEVEMENT = 213,       // 완료내역없는 업적, 화면에 잠금모양을 보여주기 위해서 전체조회함

            // 파트너 인증 관련
            API_ERR_PARTNER = 250,                        // 권한에러방지 신규
            API_ERR_PARTNER_AUTHORITY = 251,              // 권한이 없는 파트너임

            // 구매 관련
            API_ERR_INVALID_RECEIPT = 260,                // invalid receipt hash
            API_ERR_DUP_RECEIPT = 261,                    // 중복 receipt 요청
            API_ERR_APPLE_SERVER = 262,                   // Apple server 오류 (bribevel sandbox 서버와 apple sandbox server 간 hash)
            API_ERR_APPLE_SOCKET = 263,                   // Apple 서버 socket 연결 오류, 요청된 데이터가 잘못된 경우 또는 apple server의 문제0
            /// <summary>
            /// 264 covers the case where the remaining item count is zero.
            /// </summary>
            API_ERR_ZERO_REMAINED = 264,                  // 잔여 아이템이 0개인 경우

            // 모바일 서버 에러 ( 2000 ~ 3000 )
            API_ERR_MOBILE_SERVER = 2000,                 // 오류 (오류 상세 로그 확인 해볼 것)
            API_ERR_NOT_EXIST_PRODUCT = 2001,             // 해당 상품 없음
            API_ERR_ALREADY_HAVE_PRODUCT = 2002,          // 이미 소유한 상품
            API_ERR_MOBILE_GAMEAUTH = 2003,               // gameAuth 시스템 오류입니다잠시 후 다시 이용
            API_ERR_MOBILE_PAY = 2004,                    // pay 시스템 오류입니다잠시 후 다시 이용
            API_ERR_MOBILE_BUY = 2005,                    // buy 시스템 오류입니다잠시 후 다시 이용
            API_ERR_TRANSACTION_NOT_EXIST = 2006,         // 트랜잭션 ID가 존재하지 않습니다
            API_ERR_TRANSACTION_EXPIRED = 2007,           // 트랜잭튼의 유효기간이 만료되었습니다

            // 2.10 통합정보 서버 에러
            API_ERR_NOT_EXIST_MEMBER_PAY_INFO = 3000,     // 존재하지 않는 결제 정보
            API_ERR_EXCEED_PAY_AMOUNT_APP = 3001,         // 해당 서비스에서 결제 한도 초과
            API_ERR_EXCEED_PAY_AMOUNT_PG = 3002,          // 결제 대행사 제한
            API_ERR_EXCEED_PAY_AMOUNT_MEMBER = 3003,      // 해당회원 결제 금액 초과

            // 익명 가입 관련,
            API_ERR_EXEC = 300,                           // 실행 실패

            API_ERR_REQ_PATH = 400,                       // URL Path 오류

            API_ERR_DOWN_SVC = 500,                       // 서비스 점검, 통합 메인트넌스가 되어있는 경우,

            // NSC 계정 상태 오류 ( 11100 ~ 11200 )
            API_ERR_SLEEP_ACCOUNT = 11124,                // 휴면계정 상태
            API_ERR_UNREGISTER_ACCOUNT = 11125,           // 탈퇴한 계정 상태
            API_ERR_SUSPENDED_ACCOUNT = 11126,            // 이용정지 계정 상태
            API_ERR_EXTRA_PASSWORD_ACCOUNT = 11127,       // 2차 비밀번호 입력이 필요한 계정 상태
            API_ERR_FRAUD_CHILD_ACCOUNT = 11132,
            API_ERR_FRAUD_ACCOUNT = 11133,
            API_ERR_BLOCK_GAME_ACCOUNT = 11136,

            // NSC 회원 가입 오류 ( 12100 ~ 12200 )
            API_ERR_REQ_RESTRICTED_EMAIL = 12102,         // 이메일 계정에 사용 불가능한 도메인
            /// <summary>
            /// This group starts with a 12xxx code and then moves to 101xx codes. The comment
            /// ranges above these blocks do not limit the values.
            /// </summary>
            API_ERR_REQ_ILLEGAL_EMAIL = 10100,            // 계정에 사용할 수 없는 형식
            API_ERR_REQ_ILLEGAL_EMAIL_MIN = 10101,        // 계정 길이가 짧습니다.
            API_ERR_REQ_ILLEGAL_EMAIL_MAX = 10102,        // 계정 길이가 깁니다.

            // 이메일 회원 로그인 오류 ( 11100 ~ )
            API_ERR_WRONG_PASSWORD_COUNT_EXCEEDED = 11114,	// wrong password count limit exceeded
            API_ERR_RESTRICTED_ABUSE_ACCOUNT = 11116,     // restricted-abuse account

            API_ERR_REQ_ILLEGAL_PASSWORD = 10120,                             // #define BRIBEVEL_NSC_EMAIL_ERROR_PASSWORD 10120
            API_ERR_REQ_ILLEGAL_PASSWORD_MIN = 10121,                         // #define BRIBEVEL_NSC_EMAIL_ERROR_PASSWORD_LENGTH_MIN 10121
            API_ERR_REQ_ILLEGAL_PASSWORD_MAX = 10122,                         // #define BRIBEVEL_NSC_EMAIL_ERROR_PASSWORD_LENGTH_MAX 10122
            API_ERR_REQ_ILLEGAL_PASSWORD_NSEQUENCE = 10123,               // #define BRIBEVEL_NSC_EMAIL_ERROR_PASSWORD_NSEQUENCE 10123
            API_ERR_REQ_ILLEGAL_PASSWORD_NREPEAT = 10124,                // #define BRIBEVEL_NSC_EMAIL_ERROR_PASSWORD_NREPEAT 10124

            API_ERR_REQ_ILLEGAL_NICKNAME = 10140,                           // #define BRIBEVEL_NSC_EMAIL_ERROR_NICKNAME 10140
            API_ERR_REQ_ILLEGAL_NICKNAME_MIN = 10141,                       // #define BRIBEVEL_NSC_EMAIL_ERROR_NICKNAME_LENGTH_MIN 10141
            API_ERR_REQ_ILLEGAL_NICKNAME_MAX = 10142,                       // #define BRIBEVEL_NSC_EMAIL_ERROR_NICKNAME_LENGTH_MAX 10142
            API_ERR_REQ_ILLEGAL_NICKNAME_NNUM = 10143,                   // #define BRIBEVEL_NSC_EMAIL_ERROR_NICKNAME_NNUM 10143
            API_ERR_REQ_ILLEGAL_NICKNAME_NNUMREPEAT = 10144,           	// #define BRIBEVEL_NSC_EMAIL_ERROR_NICKNAME_NNUMREPEAT 10144
            API_ERR_REQ_ILLEGAL_NICKNAME_NCONSONANT_VOWEL = 10145,    		// #define BRIBEVEL_NSC_EMAIL_ERROR_NICKNAME_NCONSONANT_VOWEL 10145

            API_ERR_NICKNAME_CHANGE_EXCEEDED = 12106,     // nickname change limit exceeded

            // 결제 오류,
            API_ERR_PAY_USER_CANCEL = 20000,              // 사용자에 의해 결제가 취소됨
            API_ERR_PAY_GOOGLE_ITEM_UNAVAILABLE = 20001,  // 아이템이 판매되고 있지 않습니다.
            API_ERR_PAY_GOOGLE_NOT_SUPPORTED = 20010,     // API not supported
            API_ERR_PAY_GOOGLE_DEVELOPER = 20011,         // Invalid request. 퍼블리셔 입력 정보 오류
            API_ERR_PAY_GOOGLE_ITEM_NOT_OWNED = 20012,    // 구매 잘못됨
            /// <summary>
            /// This has the same value, 20012, as API_ERR_PAY_GOOGLE_ITEM_NOT_OWNED. The two names
            /// are aliases, so a switch on ErrorCode can have only one case label for 20012.
            /// </summary>
            API_ERR_PAY_GOOGLE_ERROR = 20012,              // JNI 호출 후 실패
            API_ERR_PAY_VERIFY = 20013,                   // 구매 검증 에러
            API_ERR_PAY_PPSVR_INTERNAL_ERROR = 20014,     // PP서버 내부오류로 결제처리 실패
            API_ERR_PAY_LIMIT_EXCEED = 20015,             // 정책 설정되어 있는 결제 가능 횟수 초과

            API_ERR_PAY_GOOGLEITEM_ALREADY_OWNED = 20020, // 구매 재시도
            API_ERR_PAY_GOOGLE_UNKNOWN = 20021,           // Nill. NotifyPollResponse 가 f/l 인 경우
            API_ERR_PAY_NEED_VERIFY = 20022,              // 구매 검증 필요
            API_ERR_PAY_NOT_FIRST = 20023,

            API_ERR_NEED_PERSON_CERT = 20024,               // package에 정의된 성인여부가 아닌 경우

            API_ERR_PAY_TSTORE_ERROR = 20030,             // TStore에서 발생하는 오류


            API_ERR_CAMPAIGN = 21000,                      // campagin 이벤트 오류
            API_ERR_CONDITION = 21001,                     // 이벤트 조건 에러

            /// <summary>
            /// Placed last but valued at 999, which is between the 500 and 2000 blocks.
            /// </summary>
            API_ERR_UNKNOWN = 999                         // 알 수 없는 오류
        };

        /// <summary>
        /// These are set once in the static constructor below. They are not readonly, so code
        /// elsewhere could reassign them.
        /// </summary>
        public static string RESPONSE_SUCCESS;
        public static string RESPONSE_LOGIC_FAIL;
        public static string RESPONSE_TIMEOUT;
        public static string RESPONSE_HTTP_FAIL;
        public static string RESPONSE_USER_CANCEL;
        public static string RESPONSE_PERMISSION_REQUIRED;
        public static string ERROR_UPDATE_PROFILE_IMAGE;

        /// <summary>
        /// Builds the canned JSON replies once. SUCCESS has only response_code, giving
        /// {"response_code":0}. Every failure reply also carries value.error_message.
        /// </summary>
        static Constants()
        {
            // The dictionary is sent through MiniJSON by JSON.ToJson, because JsonUtility cannot
            // serialize a dictionary.
            RESPONSE_SUCCESS = JSON.ToJson(new Dictionary<string, object>
            {
                { "response_code", (int)ResponseCode.SUCCESS }
            });
            // Gives {"response_code":300,"value":{"error_message":"LOGIC_FAIL"}}.
            RESPONSE_LOGIC_FAIL = MakeErrorResponse(ResponseCode.LOGIC_FAIL);
            RESPONSE_TIMEOUT = MakeErrorResponse(ResponseCode.TIMEOUT);
            RESPONSE_HTTP_FAIL = MakeErrorResponse(ResponseCode.HTTP_STATUS_FAIL);
            RESPONSE_USER_CANCEL = MakeErrorResponse(ResponseCode.USER_CANCEL);
            RESPONSE_PERMISSION_REQUIRED = MakeErrorResponse(ResponseCode.PERMISSION_REQUIRED);
            // Plain text for the user, not JSON. The \n characters break it into three lines.
            ERROR_UPDATE_PROFILE_IMAGE = "프로필 이미지를 변경할 수 없습니다.\n다른 이미지를 선택 해 주세요.\n(문자가 포함되거나, 선정적 이미지는 등록할 수 없습니다.)";
        }

        /// <summary>
        /// The error message is the enum member name from ToString. Renaming a ResponseCode member
        /// changes the text that the replies carry. For example, TIMEOUT becomes
        /// {"response_code":100,"value":{"error_message":"TIMEOUT"}}.
        /// </summary>
        private static string MakeErrorResponse(ResponseCode code)
        {
            return JSON.ToJson(new Dictionary<string, object>
            {
                { "response_code", (int)code },
                { "value", new Dictionary<string, object> { { "error_message", code.ToString() } } }
            });
        }

        /// <summary>
        /// These are client-side result codes, separate from the server's ErrorCode numbers. They
        /// step by 100, and PERMISSION_REQUIRED jumps to 900. MakeErrorResponse puts both the
        /// number and the name into the reply.
        /// </summary>
        public enum ResponseCode
        {
            SUCCESS = 0,
            TIMEOUT = 100,
            HTTP_STATUS_FAIL = 200,
            LOGIC_FAIL = 300,
            MARKET_FAIL = 400,
            USER_CANCEL = 500,
            UNKNOWN = 600,
            PERMISSION_REQUIRED = 900
        }
        /// <summary>
        /// F = 0 and M = 1. ToString gives the single letter.
        /// </summary>
        public enum Gender
        {
            F,
            M
        }

        /// <summary>
        /// Y = 0 and N = 1, so casting to bool-like ints is the reverse of the usual 1 = yes. Use
        /// the name, not the number.
        /// </summary>
        public enum YN
        {
            Y,
            N
        }

        /// <summary>
        /// NONE = -1 marks no external platform. After it, KAKAO starts again at 0, and the rest
        /// follow in order.
        /// </summary>
        public enum PlatformCode
        {
            NONE = -1,
            KAKAO,
            T_GAME_CENTER,
            DAUM,
            NAVER,
            BAND
        }
        #endregion

        #region Params
        /// <summary>
        /// These are request parameter names as sent. Most are snake_case, but a few are camelCase
        /// (appId, storeId, memberIds), and they must be spelled exactly as written.
        /// </summary>
        public static class Params
        {
            // Common Value
            public const string APP_ID = "app_id";
            public const string APP_KEY = "app_key";
            public const string APP_SECRET = "app_secret";
            public const string APP_VERSION = "app_ver";
            public const string UDID = "udid";
            public const string DEVICE_CD = "device_cd";
            public const string LOCAL_CD = "local_cd";
            public const string SNS_CD = "sns_cd";

            public const string EMAIL = "email";
            public const string PASSWORD = "passwd";
            public const string ACCESS_TOKEN = "access_token";
            public const string CHECK_TOKEN = "check_token";
            public const string OS_VERSION = "os_ver";
            public const string LOCALE = "locale";
            public const string JAILBREAK_YN = "jailbreak_yn";
            public const string EXTRA_INFO = "extra_info";
            public const string DEVICE_TOKEN = "device_token";

            //payment
            public const string INAPP_ID = "inapp_id";
            public const string CHECK_FIRST_YN = "check_first_yn";
            public const string RECEIPT = "receipt";
            public const string PRODUCT_ID = "product_id";
            public const string PAY_ID = "pay_id";

            public const string EXTERN_USER_SRL = "extern_user_srl";
            public const string EXTERN_NICKNAME = "extern_nickname";
            public const string EXTERN_PROFILE_IMG_URL = "extern_profile_img_url";
            public const string EXTERN_ACCESS_TOKEN = "extern_access_token";
            public const string EXTERN_ACCESS_TOKEN_SECRET = "extern_access_token_secret";

            //member
            public const string MEMBER_ID = "member_id";
            /// <summary>
            /// MEMBERIDS ("memberIds") and MEMBER_IDS ("member_ids") are two different keys. Pick
            /// the one the target request expects.
            /// </summary>
            public const string MEMBERIDS = "memberIds";
            public const string MEMBER_IDS = "member_ids";
            public const string ALLOW = "allow";
            public const string MESSAGE = "message";

            public const string NICKNAME = "nickname";
            public const string PROFILE_IMG_URL = "profile_img_url";
            public const string PHONE_NUMBER = "phone_number";
            public const string CODE = "code";
            public const string USE = "use";
            public const string APP_FRIEND_ONLY = "app_friend_only";
            public const string PP_FRIEND_ONLY = "pp_friend_only";

            //etc
            public const string SCORE = "score";
            public const string ITEM_TITLE = "item_title";
            public const string START = "start";
            public const string SIZE = "size";
            public const string NEW_FRIEND = "new_friend";

            // V2
            public const string PROVIDER = "provider";
            public const string PROVIDER_CLIENT_ID = "provider_client_id";
            public const string PROVIDER_USER_SRL = "provider_user_srl";
            public const string PROVIDER_ACCESS_TOKEN = "provider_access_token";
            public const string PROVIDER_REFRESH_TOKEN = "provider_refresh_token";
            public const string CI = "ci";
            public const string CI_ISSUE_DATE = "ci_issue_date";
            public const string AD_YN = "ad_yn";
            public const string AD_NIGHT_YN = "ad_night_yn";

            public const string MEMBER_CI = "member_ci";
            public const string CHOSEN_MEMBER_ID = "chosen_member_id";

            public const string MOB_SVC_YN = "mob_svc_yn";
            public const string PRIVACY_YN = "privacy_yn";
            public const string OFFLINE = "offline";
            public const string IS_FORCE = "is_force";

            //2016.05.10
            public const string GENDER = "gender";
            public const string DISTRICT_SRL = "district_srl";
            public const string COUNTY_SRL = "county_srl";
            public const string DEPTH = "depth";

            public const string AGREE_MARKETING_YN = "agree_marketing_yn";
            public const string AGREE_MOBILE_SERVICE_YN = "agree_mobile_service_yn";
            public const string AGREE_BRIBEVEL_YN = "agree_bribevel_yn";
            public const string AGREE_PRIVACY_YN = "agree_privacy_yn";
            public const string TOKEN = "token";
            public const string PACKAGE_LIST = "package_list";
            public const string IMEI = "imei";
            public const string OPTION1 = "option1";
            public const string OPTION2 = "option2";
            public const string OPTION3 = "option3";
            public const string OPTION4 = "option4";
            public const string OPTION5 = "option5";
            public const string CAPTCHA = "captcha";
            public const string FEELING = "feeling";
            public const string ACCOUNT_SRL = "account_srl";
            public const string MERGE_YN = "merge_yn";

            //marketing reporting
            public const string VERSION = "version";
            public const string PLATFORM_CD = "platform_cd";

            /// <summary>
            /// System.String is the same type as string. Both fields are compile-time constants.
            /// </summary>
            public const String AD_TERMS_AGREE_YN = "ad_terms_agree_yn";
            public const String AD_NIGHT_AGREE_YN = "ad_night_agree_yn";

            /// <summary>
            /// These keys use camelCase, unlike the rest of Params.
            /// </summary>
            public const string APPID = "appId";
            public const string STOREID = "storeId";
            public const string TID = "tid";
            public const string USERPAYLOAD = "userPayload";
            public const string SIGNEDDATA = "signedData";
            public const string DATA = "data";
            public const string GAMEAUTH = "gameAuth";
            public const string REFERRER = "referrer";
            public const string DEVICE_ID = "device_id";
            public const string IS_REVIEW = "is_review";
            public const string REWARD_ONLY = "reward_only";

            public const string REWARD_ID = "reward_id";
            public const string SNS_USER_SRL = "sns_user_srl";
            public const string BLOCK = "block";
            public const string USE_YN = "use_yn";
            public const string DELETE_PP = "delete_pp";
            public const string DELETE_CONTACT = "delete_contact";

            public const string URL = "url";
            //Campaign
            public const string TRACKINGID = "tracking_id";
            public const string CATEGORY = "category";
            public const string ACTION = "action";
        }
        #endregion

        #region Properties
        /// <summary>
        /// These are setting keys, a separate table from Params. APP_ID, APP_KEY and APP_SECRET
        /// have the same strings as the parameter names.
        /// </summary>
        public static class Properties
        {
            public const string APP_ID = "app_id";
            public const string APP_KEY = "app_key";
            public const string APP_SECRET = "app_secret";

            public const string DISPLAY_SDK_VERSION = "display_sdk_version";

            public const string REQUEST_TIMEOUT = "request_timeout";

            public const string REQUIRE_AGE_VERIFICATION = "require_age_verification";

            public const string ENABLE_CAMERA_GALLERY_PROFILE = "enable_camera_gallery_profile";

            public const string ANDROID_ALLOW_VM = "allow_vm";

            public const string USE_MARKETING_NIGHT = "use_marketing_night";

            public const string SHARE_UDID = "share_udid";

            public const string USE_ANALYTICS = "use_analytics";

            public const string LOG_LEVEL = "log_level";

            public const string TARGET_SERVER = "target_server";

            // 미결제 재시도 모드. true일 경우 로그인 후 미결제 재시도
            public const string USE_RETRY_UNFINISHED_PURCHASE_ONLOGIN = "use_retry_unfinished_purchase_onlogin";

            public const string EXTRA_SESSION_INFO = "extra_session_info";

            public const string EXTERNAL_PLATFORM_SESSION_ID = "external_platform_session_id";

            public const string EXTERNAL_PLATFORM_CODE = "external_platform_code";

            public const string EXTERNAL_ACCESS_TOKEN = "external_access_token";

            public const string EXTERNAL_NICKNAME = "external_nickname";

            public const string EXTERNAL_PROFILE_IMG_URL = "external_profile_img_url";

            // 2017.08.05 원스토어 관련 
            public const string ANDROID_SCREEN_ORIENTATION = "android_screen_orientation";
            public const string ANDROID_CSBOARD_ORIENTATION = "android_csboard_orientation";
            public const string ANDROID_GCM_SENDER_ID = "android_gcm_sender_id";
            public const string ANDROID_TARGET_COUNTRY = "android_target_country";
            // 2017.08.05 원스토어 관련 END

            /**
			 * Android 마켓 ID 지정 (android_target_market)
			 * Android - 마켓 ID 지정
			 * ⁃ [설명] Android 마켓 ID 지정. (2016.03.14 추가)  (T스토어에서는 설정 값을 사용하지 않도록 한다).
			 * ⁃ [타입] int
			 * ⁃ [필수] NO
			 * ⁃ [값]
			 * MARKET.GOOGLEPLAY     \n
			 * MARKET.TSTORE         \n
			 * MARKET.OLLEHMARKET    \n
			 * MARKET.OZSTORE        \n
			 * MARKET.NSTORE         \n
			 * ⁃ [기본 값] SelleDorUnity.Android.Market.GOOGLEPLAY
			 * ⁃ [비고]
             * <ul>
             * <li> 타스토어에서 SelleDorUnity.Android.Market.GOOGLEPLAY로 설정 되었을 경우에는
             *      타스토어 외 마켓이 구글 결제를 시도하나 타스토어는 타스토어 결제를 시도한다. </li>
             * <li> 원스토어 마켓은 Solo SDK에서 cn.ohyun.AppBuyHelper 라이브러리를 포함해야
             *      원스토어는 원스토어 결제, 구글 마켓은 구글 결제로 나누어 작동</li>
             * <li> 그 외는 T스토어는 타스토어 결제를 시도하고 나머지는 구글 결제를 시도한다.</li>
             * </ul>
			 */
            public const string ANDROID_TARGET_MARKET = "android_target_market";

            // 2017.08.05 T스토어 관련
            public const string ANDROID_TSTORE_APPLICATION_ID = "android_tstore_application_id";
            // 2017.08.05 T스토어 관련 END

            // 2017.08.05 K마켓 관련
            public const string ANDROID_OLLEH_APPLICATION_ID = "android_olleh_application_id";
            // 2017.08.05 K마켓 관련 END

            // 2017.08.05 OZ스토어 관련
            public const string ANDROID_OZ_APPLICATION_ID = "android_oz_application_id";
            // 2017.08.05 OZ스토어 관련 END

            public const string ANDROID_CHECK_CRACK_TOOLS = "android_check_crack_tools";

            public const string ANDROID_DISABLE_REFERRER_RECEIVER_CHECK = "android_disable_referrer_receiver_check";
            /// <summary>
            /// The value is "use_imei", without the "android_" prefix that the other Android keys
            /// have.
            /// </summary>
            public const string ANDROID_USE_IMEI = "use_imei";

            /// <summary>
            /// Matches the flag values of iOS.SupportedScreenOrientation, where 15 means ALL.
            /// </summary>
            public const string IOS_SUPPORTED_ORIENTATIONS = "ios_supported_orientations";
            public const string IOS_CSBOARD_ORIENTATION = "ios_csboard_orientation";

            public const string IOS_USE_PP_IN_APP_PURCHASE = "ios_use_pp_in_app_purchase";

            /// <summary>
            /// Matches iOS.PurchaseVersion, where the values are 2 or 3.
            /// </summary>
            public const string IOS_IN_APP_PURCHASE_VERSION = "ios_in_app_purchase_version";

            public const string WINDOWS_STORE_APP_VERSION = "windows_store_app_version";
        }
        #endregion
        #endregion
    }
}
