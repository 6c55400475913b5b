/*
 * Holds store, social and build identifiers in one serialized object: four compile-time constants
 * plus string fields that Odin Inspector sorts into foldout groups with custom labels. The literal
 * defaults written here apply only until values are saved in the Inspector, because Unity's
 * serialized data overrides field initializers.
 */
using Sirenix.OdinInspector;

public class URLS : MonoSingleton<URLS>
{
    /// <summary>
    /// These constants are fixed at compile time and are not serialized, so the Inspector can't
    /// edit them. Code that reads them compiles the values into itself.
    /// </summary>
    public const string APP_STORE = "https://play.google.com/store/apps/details?id=com.example.hophophop";
    public const string FACEBOOK_BROWSER = "https://facebook.com/examplestudio?fref=ts";
    public const string FACEBOOK_APP = "fb://profile/000000000000000";
    public const string TWITTER = "https://twitter.com/examplestudio";

    /// <summary>
    /// FoldoutGroup gathers every field with exactly the same group name into one collapsible
    /// section. LabelText replaces the displayed field name, and SuffixLabel with Overlay = true
    /// draws the code name inside the input box.
    /// </summary>
    [FoldoutGroup("Общие данные")]
    [LabelText("Бандл нейм")]
    [SuffixLabel("BUNDLE_IDENTIFIER", Overlay = true)]
    public string BUNDLE_IDENTIFIER = "BUNDLE_NAME";
    /// <summary>
    /// The Google bundle name is kept apart from BUNDLE_IDENTIFIER, so the two stores can use
    /// different identifiers.
    /// </summary>
    [FoldoutGroup("Общие данные")]
    [LabelText("Бандл нейм для гугла")]
    [SuffixLabel("BUNDLE_IDENTIFIER_GOOGLE", Overlay = true)]
    public string BUNDLE_IDENTIFIER_GOOGLE = "BUNDLE_NAME";

    /// <summary>
    /// Every field in this group repeats the same group text. A field whose text differs even
    /// slightly starts a separate foldout.
    /// </summary>
    [FoldoutGroup("Данные для аппстора")]
    [LabelText("ИД приложения в аппсторе")]
    [SuffixLabel("APPLE_ID", Overlay = true)]
    public string APPLE_ID = "EMPTY";
    [FoldoutGroup("Данные для аппстора")]
    [LabelText("ИД инапа в аппсторе")]
    [SuffixLabel("IAP_NO_ADS_PRODUCT_ID_APPLE", Overlay = true)]
    public string IAP_NO_ADS_PRODUCT_ID_APPLE = "EMPTY";
    [FoldoutGroup("Данные для аппстора")]
    [LabelText("Ссылка в аппсторе")]
    [SuffixLabel("APPLE_STORE", Overlay = true)]
    public string APPLE_STORE = "EMPTY_URL";
    [FoldoutGroup("Данные для аппстора")]
    [LabelText("лидерборд в аппсторе")]
    [SuffixLabel("APPSTORE_LEADERBOARD", Overlay = true)]
    public string APPSTORE_LEADERBOARD = "EMPTY";
    /// <summary>
    /// OTHER_APP_APPLE_HOP and OTHER_APP_APPLE_URL_HOP share the same Inspector label, so only the
    /// suffix overlay tells them apart. The same holds for the two TURN fields below.
    /// </summary>
    [FoldoutGroup("Данные для аппстора")]
    [LabelText("Ссылка на первую часть хопы в аппсторе")]
    [SuffixLabel("OTHER_APP_APPLE_HOP", Overlay = true)]
    public string OTHER_APP_APPLE_HOP = "EMPTY_URL";
    [FoldoutGroup("Данные для аппстора")]
    [LabelText("Ссылка на первую часть хопы в аппсторе")]
    [SuffixLabel("OTHER_APP_APPLE_URL_HOP", Overlay = true)]
    public string OTHER_APP_APPLE_URL_HOP = "EMPTY_URL";
    [FoldoutGroup("Данные для аппстора")]
    [LabelText("Ссылка на турн в аппсторе")]
    [SuffixLabel("OTHER_APP_APPLE_TURN", Overlay = true)]
    public string OTHER_APP_APPLE_TURN = "EMPTY_URL";
    [FoldoutGroup("Данные для аппстора")]
    [LabelText("Ссылка на турн в аппсторе")]
    [SuffixLabel("OTHER_APP_APPLE_URL_TURN", Overlay = true)]
    public string OTHER_APP_APPLE_URL_TURN = "EMPTY_URL";

    /// <summary>
    /// The Google Play group mirrors the Apple one, but has a single HOP field and a single TURN
    /// field.
    /// </summary>
    [FoldoutGroup("Данные для Гуглстора")]
    [LabelText("ИД приложения в гуглплее")]
    [SuffixLabel("GOOGLEPLAY_ID", Overlay = true)]
    public string GOOGLEPLAY_ID = "EMPTY";
    [FoldoutGroup("Данные для Гуглстора")]
    [LabelText("ИД инапа в гуглплее")]
    [SuffixLabel("IAP_NO_ADS_PRODUCT_ID_GOOGLE", Overlay = true)]
    public string IAP_NO_ADS_PRODUCT_ID_GOOGLE = "EMPTY";
    [FoldoutGroup("Данные для Гуглстора")]
    [LabelText("Ссылка в гуглплее")]
    [SuffixLabel("GOOGLE_PLAY", Overlay = true)]
    public string GOOGLE_PLAY = "EMPTY_URL";
    /// <summary>
    /// Renaming any serialized field here loses the value stored for it unless a
    /// FormerlySerializedAs attribute maps the old name.
    /// </summary>
    [FoldoutGroup("Данные для Гуглстора")]
    [LabelText("Лидерборд в гуглплее")]
    [SuffixLabel("GOOPLEPLAY_LEADERBOARD", Overlay = true)]
    public string GOOPLEPLAY_LEADERBOARD = "EMPRY";
    [FoldoutGroup("Данные для Гуглстора")]
    [LabelText("Ссылка на первую часть в хопы гуглплее")]
    [SuffixLabel("OTHER_APP_GOOGLE_HOP", Overlay = true)]
    public string OTHER_APP_GOOGLE_HOP = "EMPTY_URL";
    [FoldoutGroup("Данные для Гуглстора")]
    [LabelText("Ссылка на турн в гуглплее")]
    [SuffixLabel("OTHER_APP_GOOGLE_TURN", Overlay = true)]
    public string OTHER_APP_GOOGLE_TURN = "EMPTY_URL";

    /// <summary>
    /// PUBLISHER_FB and PUBLISHER_FB_ID share a label, as do DEVELOPER_FB and DEVELOPER_FB_ID
    /// below. The suffix overlay shows which field is which.
    /// </summary>
    [FoldoutGroup("Данные для социальных сетей")]
    [LabelText("Издатель в фейсбуке")]
    [SuffixLabel("PUBLISHER_FB", Overlay = true)]
    public string PUBLISHER_FB = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [LabelText("Издатель в фейсбуке")]
    [SuffixLabel("PUBLISHER_FB_ID", Overlay = true)]
    public string PUBLISHER_FB_ID = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [LabelText("Издатель в твиттере")]
    [SuffixLabel("PUBLISHER_TW", Overlay = true)]
    public string PUBLISHER_TW = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [LabelText("Разработчик в фейсбуке")]
    [SuffixLabel("DEVELOPER_FB", Overlay = true)]
    public string DEVELOPER_FB = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [LabelText("Разработчик в фейсбуке")]
    [SuffixLabel("DEVELOPER_FB_ID", Overlay = true)]
    public string DEVELOPER_FB_ID = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [LabelText("Разработчик в твиттере")]
    [SuffixLabel("DEVELOPER_TW", Overlay = true)]
    public string DEVELOPER_TW = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [LabelText("Издатель в инстаграме")]
    [SuffixLabel("PUBLISHER_INST", Overlay = true)]
    public string PUBLISHER_INST = "EMPTY_URL";

    /// <summary>
    /// Test-build values form their own group. Each one matches a store field above by name plus a
    /// _TEST suffix, and the two bundle-name fields share a label.
    /// </summary>
    [FoldoutGroup("данные для сборки тестового билда")]
    [LabelText("Бандл нейм")]
    [SuffixLabel("BUNDLE_IDENTIFIER_TEST", Overlay = true)]
    public string BUNDLE_IDENTIFIER_TEST = "BUNDLE_NAME";
    [FoldoutGroup("данные для сборки тестового билда")]
    [LabelText("ИД инапа в аппсторе")]
    [SuffixLabel("IAP_NO_ADS_PRODUCT_ID_TEST", Overlay = true)]
    public string IAP_NO_ADS_PRODUCT_ID_TEST = "EMPTY";
    [FoldoutGroup("данные для сборки тестового билда")]
    [LabelText("ИД приложения в аппсторе")]
    [SuffixLabel("APPLE_ID_TEST", Overlay = true)]
    public string APPLE_ID_TEST = "EMPTY";
    [FoldoutGroup("данные для сборки тестового билда")]
    [LabelText("лидерборд в аппсторе")]
    [SuffixLabel("APPSTORE_LEADERBOARD_TEST", Overlay = true)]
    public string APPSTORE_LEADERBOARD_TEST = "EMPTY";
    [FoldoutGroup("данные для сборки тестового билда")]
    [LabelText("Бандл нейм")]
    [SuffixLabel("BUNDLE_IDENTIFIER_GOOGLE_TEST", Overlay = true)]
    public string BUNDLE_IDENTIFIER_GOOGLE_TEST = "BUNDLE_NAME";
    [FoldoutGroup("данные для сборки тестового билда")]
    [LabelText("ИД инапа в гуглплее")]
    [SuffixLabel("IAP_NO_ADS_PRODUCT_ID_GOOGLE_TEST", Overlay = true)]
    public string IAP_NO_ADS_PRODUCT_ID_GOOGLE_TEST = "EMPTY";
    [FoldoutGroup("данные для сборки тестового билда")]
    [LabelText("ИД приложения в гуглплее")]
    [SuffixLabel("GOOGLEPLAY_ID_TEST", Overlay = true)]
    public string GOOGLEPLAY_ID_TEST= "EMPTY";
    [FoldoutGroup("данные для сборки тестового билда")]
    [LabelText("Лидерборд в гуглплее")]
    [SuffixLabel("GOOPLEPLAY_LEADERBOARD_TEST",Overlay = true)]
    public string GOOPLEPLAY_LEADERBOARD_TEST = "EMPRY";
}
