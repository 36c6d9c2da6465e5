/*
 * Holds the web service endpoint URLs, page links and request header pairs as static strings. The
 * endpoint URLs are built from DOMAIN_NAME when the class initializes. Start then replaces each
 * endpoint and the four header strings with their Base64 form, and CallingWebService decodes them
 * with DataEncryption.Base64Decode just before each use. Start must therefore run once before any
 * request and never again, because a second run would encode the already-encoded strings.
 */
using UnityEngine;

public class Configuration : MonoBehaviour {
    public static string GAME_LOGO_URL = "https://games.example/social/apps/example/superkan/public/logo.png";
    public static string DOMAIN_NAME = "https://games.example/social/apps/example";
    public static string DIMENSIONS_FACEBOOK_PAGE_URL = "https://www.facebook.com/example.studio";
    public static string SUPERKAN_COMMUNITY = "https://www.facebook.com/example.community";
    public static string DIMENSIONS_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";
    /// <summary>
    /// Static initializers run in declaration order, so DOMAIN_NAME must stay above these lines;
    /// declared below them, it would still be null here and each URL would be only its path.
    /// </summary>
    public static string CREATE_PLAYER_URL = DOMAIN_NAME + "/superkan/public/player/create";
    public static string TOP_TWENTY_NONE_ZERO_PLAYERS_URL = DOMAIN_NAME + "/superkan/public/player/show-top-twenty-none-zero-players";
    public static string TOP_ZERO_PLAYERS_URL = DOMAIN_NAME + "/superkan/public/player/show-top-zero-players";
    public static string TOP_NONE_ZERO_PLAYERS_URL = DOMAIN_NAME + "/superkan/public/player/show-top-none-zero-players";
    public static string SHOW_APLAYER_URL = DOMAIN_NAME + "/superkan/public/player/show-player-by-fbid";
    public static string UPDATE_PLAYER_SCORE_URL = DOMAIN_NAME + "/superkan/public/player/caaizav16oqc4bafauxbrhszal09qqfaerrpcwqpw8verieiwlcutur3llivdgjtpzbzbfpsvifswbo0erfwz6mm1bvylvdoqubdxzayntvznb5vlfpcfkarkgjytqazo5ar21bekscy4qiyfjsi8ewodyl0uaerubrxgsvtsdu4ezp3zc9ggnnqftaeszbj3aezd";
    public static string UPDATE_PLAYER_LIKE_URL = DOMAIN_NAME + "/superkan/public/player/update-player-like";
    public static string UPDATE_PLAYER_ACCESSDATE_URL = DOMAIN_NAME + "/superkan/public/player/update-player-last-access-date";
    public static string UPDATE_PLAYER_ACCESSTOKEN_URL = DOMAIN_NAME + "/superkan/public/player/update-player-access-token";
    public static string CHECK_PLAYER_EXIST_URL = DOMAIN_NAME + "/superkan/public/player/check-if-exisit";
    public static string CHECK_IFLIKE_URL = DOMAIN_NAME + "/superkan/public/player/check-if-liked";
    public static string CHECK_BUNDLEVALUE_EXIST_URL = DOMAIN_NAME + "/superkan/public/bundle/check-if-exisit";
    public static string SHOW_ABUNDLE_URL = DOMAIN_NAME + "/superkan/public/bundle/show-bundle-by-key";
    public static string SHOW_BUNDLES = DOMAIN_NAME + "/superkan/public/player/show-bundles";

    public static string FACEBOOK_GRAPH_URL = "https://graph.facebook.com/";

    public static string CommonApikey = "CommonApikey";
    public static string CommonApiValue = "YOUR_API_VALUE";
    public static string CommonRequestHashKey = "CommonRequestHash";
    public static string CommonRequestHashValue = "YOUR_REQUEST_HASH_VALUE";

    /// <summary>
    /// Not encoded by Start, so getPlayersImages uses the result directly; fbid "42" gives
    /// FACEBOOK_GRAPH_URL followed by "42/picture".
    /// </summary>
    public static string getFaceBookImageUrl(string fbid) {
        return FACEBOOK_GRAPH_URL + fbid + "/picture";
    }

    void Start() {
        // Only the endpoints and header strings listed here are encoded. GAME_LOGO_URL,
        // DOMAIN_NAME, the page links, DIMENSIONS_PAGE_ID and FACEBOOK_GRAPH_URL stay plain and
        // must be used without decoding.
        CREATE_PLAYER_URL = DataEncryption.Base64Encode(CREATE_PLAYER_URL);
        TOP_TWENTY_NONE_ZERO_PLAYERS_URL = DataEncryption.Base64Encode(TOP_TWENTY_NONE_ZERO_PLAYERS_URL);
        TOP_ZERO_PLAYERS_URL = DataEncryption.Base64Encode(TOP_ZERO_PLAYERS_URL);
        TOP_NONE_ZERO_PLAYERS_URL = DataEncryption.Base64Encode(TOP_NONE_ZERO_PLAYERS_URL);
        SHOW_APLAYER_URL = DataEncryption.Base64Encode(SHOW_APLAYER_URL);
        UPDATE_PLAYER_SCORE_URL = DataEncryption.Base64Encode(UPDATE_PLAYER_SCORE_URL);
        UPDATE_PLAYER_LIKE_URL = DataEncryption.Base64Encode(UPDATE_PLAYER_LIKE_URL);
        UPDATE_PLAYER_ACCESSDATE_URL = DataEncryption.Base64Encode(UPDATE_PLAYER_ACCESSDATE_URL);
        UPDATE_PLAYER_ACCESSTOKEN_URL = DataEncryption.Base64Encode(UPDATE_PLAYER_ACCESSTOKEN_URL);
        CHECK_PLAYER_EXIST_URL = DataEncryption.Base64Encode(CHECK_PLAYER_EXIST_URL);
        CHECK_IFLIKE_URL = DataEncryption.Base64Encode(CHECK_IFLIKE_URL);
        CHECK_BUNDLEVALUE_EXIST_URL = DataEncryption.Base64Encode(CHECK_BUNDLEVALUE_EXIST_URL);
        SHOW_ABUNDLE_URL = DataEncryption.Base64Encode(SHOW_ABUNDLE_URL);
        SHOW_BUNDLES = DataEncryption.Base64Encode(SHOW_BUNDLES);

        // The header names and values go through the same encoding, and PrepareHeaders decodes
        // them before adding them to each request.
        CommonApikey = DataEncryption.Base64Encode(CommonApikey);
        CommonApiValue = DataEncryption.Base64Encode(CommonApiValue);
        CommonRequestHashKey = DataEncryption.Base64Encode(CommonRequestHashKey);
        CommonRequestHashValue = DataEncryption.Base64Encode(CommonRequestHashValue);
    }

}
