//多語言代碼相關 aka. {0}:語言id
public enum LanguageID
{
    //Base
    BtnYes = 100,
    /// <summary>
    /// Values are explicit, so adding a member never renumbers the others; button texts use the 100
    /// range and window texts the 200 range.
    /// </summary>
    BtnNo = 101,
    BtnGetAnswer = 102,
    BtnReStart = 103,
    BtnOtherLevel = 104,
    BtnNextLevel = 105,
    BtnContinue = 106,
    BtnRestorePurchase = 107,
    //Window
    //--Window_Result
    ResultSuccess = 200,
    ResultFailed = 201,
    //--Window_CW
    WatchAdTitle = 202,
    WatchAdContent = 203,
    AppraiseTitle = 204,
    AppraiseContent = 205,
    NetErrorTitle = 206,
    NetErrorContent = 207,
    //--Window_Start
    Exam = 208,
    Development = 209,
    //--Window_Shop
    PurchaseSuccess = 210,
    PurchaseFailed = 211,
    RestoreSuccess = 212,
    RestoreFailed = 213,
    ShopTitle = 214,
    GetAllAnswers = 215,
    RemoveAd = 216,

    //--Window_Bag
    ShareContent = 217,

    //--Window_End
    EndTitle1 = 218,
    EndTitle2 = 219,
    /// <summary>
    /// Window_Start shows this text, with literal \n sequences turned into line breaks, once the
    /// level index passes the last level.
    /// </summary>
    Thanks = 220
}
