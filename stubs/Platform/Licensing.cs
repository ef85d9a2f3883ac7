// Stand-in for the platform's product-model, licence and SMS types that src/ imports; not the
// real platform. Only the members that src/ and the stand-in server use.

namespace Kingdee.BOS.ProductModel
{
    public class ProductModel
    {
    }

    public class KDProduct
    {
    }

    public class KDSimpleProduct
    {
    }

    /// <summary>
    /// A registered or logged-on user.
    /// </summary>
    public class LoggedOnUserInfo
    {
        public long UserId { get; set; }

        public string UserName { get; set; }

        public string TenantId { get; set; }

        public string UserToken { get; set; }
    }

    public class LoggedOnUserQueryPara
    {
    }

    public class KDProductServiceInfo
    {
        public string DataCenterId { get; set; }

        public string Edition { get; set; }

        public string PatchNo { get; set; }
    }

    public class KDServiceValidateResult
    {
        public bool IsValid { get; set; }

        public string Message { get; set; }
    }
}

namespace Kingdee.BOS.ProductModel.Sms
{
    public class InitSmsModel
    {
        public string TenantId { get; set; }
    }

    public class SmsInitRltModel
    {
        public string TenantId { get; set; }

        public int SmsCount { get; set; }
    }

    /// <summary>
    /// How many of the messages about to be sent the quota allows.
    /// </summary>
    public class PrepareSendSmsInfo
    {
        public string TenantId { get; set; }

        public int AllowCount { get; set; }

        public int LeftCount { get; set; }
    }

    /// <summary>
    /// A tenant's SMS figures as synced to the business site.
    /// </summary>
    public class SmsCntInfoSync
    {
        public string TenantId { get; set; }

        public string DbId { get; set; }

        public int TotalCount { get; set; }

        public int OccurCount { get; set; }
    }
}

namespace Kingdee.BOS.BusinessEntity.Lic
{
    public class LicenseTypeInfo
    {
    }

    public class LicenseFileInfo
    {
    }
}

namespace Kingdee.BOS.Core.DynamicForm
{
    public class MobileDevice
    {
    }
}
