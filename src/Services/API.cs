/*
 * Holds string constants for endpoint paths and base addresses that callers join into request
 * URLs. The entries come in mixed forms: bare action names, full "api/..." paths, and paths with a
 * leading "/". A few end in "/" or in a query key so that the caller appends a value. Some names
 * share one value, and callers must keep the join format of each constant they use.
 */
namespace SynoTia.Services
{
    public static class API
    {
        /// <summary>
        /// The trailing slash means the caller appends the user id directly, e.g. "GetUserID/5".
        /// </summary>
        public const string GetUserID = "GetUserID/";

        //Image
        public const string GetImageUser = "Images";
        public const string UploadImageUser = "api/Attachment/UploadProfileImage";
        public const string RemoveImageUser = "api/Attachment/RemoveProfileImage";
        public const string UploadDrawingImage = "api/Attachment/UploadDrawingImage";

        //EditedUser
        public const string UpdateUser = "UpdateUser";
        /// <summary>
        /// Ends at the query key with no "=", so the caller must append "=" and the value, e.g.
        /// "api/User/ExistUserName?userName=sample".
        /// </summary>
        public const string AnyUserName = "api/User/ExistUserName?userName";

        //EditedUserRoll
        public const string UpdateRoleUser = "UpdateUserRole";
        public const string VerivayCode = "VerifayCode";
        public const string SendCode = "SendCode";

        //EditCategoryArticle
        public const string UpdateArticleCategory = "UpdateArticleCategory";
        //Image
        public const string UploadImageCategoryArticle = "api/Attachment/UploadImageCategoryArticle";
        public const string ArticleImage = "ArticleImage";
        //GetCategoryArticleList
        public const string GetCategoryArticleID = "GetCategoryArticleID";

        //EditedArticle
        public const string UpdateArticle = "UpdateArticle";
        //Image
        public const string RemoveImageArticle = "api/Attachment/RemoveImageArticle";
        /// <summary>
        /// The repeated segment is part of the path and is sent exactly as written.
        /// </summary>
        public const string UploadImageArticleOne = "api/Attachment/UploadImageArticleOne/UploadImageArticleOne";
        public const string UploadImageArticle = "api/Attachment/UploadImageArticle";
        //GetArticleList
        public const string GetProductCategoryArticleID = "/GetAllCategoryArticle";
        public const string GetArticleID = "GetArticleID";
        //AddArticle
        public const string AddProductArticle = "AddArticle";
        public const string AddCategoryArticle = "AddArticleCategory";
        //GetAllArticle
        public const string GetCategoryArticle = "GetAllCateGoryArticleID";

        //CategoryProduct
        //AddCategory
        public const string AddCategory = "AddCategory";

        //GetCategory
        public const string GetCategory = "GetCategory";

        //GetTenCateogry
        public const string GetProductTenID = "GetProductTenID";

        //EditedCategory
        public const string EditedCategory = "UpdateCategory";

        //GetCategoryToID
        public const string GetCategoryID = "api/Product/CategoryGetID/";

        //GetCategoryImages
        public const string GetCategoryImage = "Categoryimage";
        //Image
        public const string UploadCategoryImage = "api/Attachment/UploadImageCategory";
        public const string RemoveCategoryImage = "api/Attachment/RemoveImageCategory";
        /// <summary>
        /// Root-relative like the other leading-slash entries, unlike the neighbouring
        /// "api/Attachment/..." paths.
        /// </summary>
        public const string GetImageProduct = "/api/Attachment/GetImageProduct";


        //ProductUser
        public const string GetUserOstad = "GetUserOstad";
        public const string GetUserSelcted = "GetAllUserSelected";
        //ProductMarket
        public const string GetProductes = "GetProductes";
        public const string GetFilterProducts = "GetFilterProduct";
        //Product
        public const string AddProduct = "AddProduct";
        //ProductCategory
        public const string GetProductCategoryID = "GetProduct";
        //EdittedProduct
        public const string EditedProduct = "UpdateProduct";
        //GetProductID
        public const string GetProductID = "GetProductID";
        //Image
        public const string GetProductImage = "Productimage";
        public const string UploadProductImage = "api/Attachment/UploadImageProduct";
        public const string RemoveProductImage = "api/Attachment/RemoveImageProduct";

        /// <summary>
        /// Root-relative, while UploadProductImage above is relative to the base address.
        /// </summary>
        public const string UploadProductImageOne = "/api/Attachment/UploadImageProductOne/UploadImageProductOne";



        /// <summary>
        /// The trailing slash means an id is appended directly after it.
        /// </summary>
        public const string ListMessage = "GetMessage/";
        public const string UploadBanerImage = "/api/Attachment/UploadImageBaner";

        /// <summary>
        /// No trailing slash, so joining a bare name such as GetProjectImage needs a "/" in
        /// between.
        /// </summary>
        public const string BaseUrl = "https://api.shop.example";

        /// <summary>
        /// A separate host from BaseUrl, used for canonical web addresses rather than API calls.
        /// </summary>
        public const string BaseUrlWebCanonical = "https://www.store.example";


        public const string GetBuyOrderDetailsToAdmin = "GetBuyOrderDetailsToAdmin";

        //OrderDetailProduct
        public const string GetOrderCount = "GetCount";
        public const string GetOrderAll = "GetOrderAndDetail";
        //NegativeOrder
        public const string NegativeOrderDetail = "NegativeDetailOrder";
        public const string AddOrderDetail = "OrderDetailUser";
        //Message
        public const string PostMessage = "PostMessage";

        //AppBox

        //ProjectImage
        public const string UploadProjectImage = "UploadEditImageProject";
        /// <summary>
        /// Holds the same value as RemoveImageProject further down, so the two names are
        /// interchangeable.
        /// </summary>
        public const string RemoveProjectImage = "RemoveImageProject";
        public const string UploadProjectImageOne = "UploadImageToProjectOne";

        public const string GetProjectTenCategoryApp = "GetProjectTenCategoryApp";
        /// <summary>
        /// PageAppTool appends "/" and the project id to this name.
        /// </summary>
        public const string GetProjectCategoryApp = "GetProjectCategoryApp";
        /// <summary>
        /// Holds the same value as GetProjectID below, even though the name refers to images.
        /// </summary>
        public const string GetImageProject = "GetProjectID";


        //Comment
        public const string GetProductComment = "GetCommentProductID";
        public const string AddComment = "AddComment";


        //ProjectImage
        public const string RemoveImageProject = "RemoveImageProject";
        public const string GetProjectID = "GetProjectID";

        //Image
        public const string GetProjectImage = "ProjectImage";
        //Account
        //Wallet
        public const string GetUserWalletBalance = "GetBalanceWallet";
        public const string GetUserWalletTransaction = "GetUserWallet";
        //NotTransaction
        public const string GetUserNotTransaction = "GetUserNotTransaction";

        //AddTransaction
        public const string AddAmountTransaction = "AddWallet";
        public const string AmountTransactionFinallyOrder = "FinallyOrder";

        //UserAdress

        public const string AddUserAddress = "api/Order/AddUserAddress";
        public const string UpdateUserAddress = "api/Order/UpdateUserAddress";
        public const string GetUserAddress = "api/Order/GetUserAddress";


        //UserRole
        public const string GetUserRole = "GetUserRoleID";

        //Dashbord
        public const string GetCountUser = "GetCountUser";
        public const string GetAllUser = "GetAllUser";
        //Buy
        public const string GetCountBuy = "api/Admin/GetOrderUserBuyCount";
        /// <summary>
        /// Only the "api/Admin" prefix, so callers must add any further path themselves.
        /// </summary>
        public const string GetAllBuy = "api/Admin";

        //Meta
        public const string AddMeta = "api/Product/AddMetaTag";
        public const string GetMeta = "api/Product/GetMetaTag";



        //Chat
        public const string GetUserFriendly = "Api/Chat/Friend";
        //Message
        public const string GetUserChatFriendly = "Api/Chat/Messages";

        /// <summary>
        /// The chat entries all use the "Api/Chat/" prefix with a capital A.
        /// </summary>
        public const string GetChatHistory = "Api/Chat/GetHistory";
        //GetUserSupported
        public const string GetUserSupported = "Api/Chat/Supporterd";
        //GetFilterNameUser
        public const string GetFilterUser = "Api/Chat/FilterUser";
    }
}
