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

    public class LoggedOnUserInfo
    {
    }

    public class LoggedOnUserQueryPara
    {
    }

    public class KDProductServiceInfo
    {
    }

    public class KDServiceValidateResult
    {
    }
}

namespace Kingdee.BOS.ProductModel.Sms
{
    public class InitSmsModel
    {
    }

    public class SmsInitRltModel
    {
    }

    public class PrepareSendSmsInfo
    {
    }

    public class SmsCntInfoSync
    {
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
