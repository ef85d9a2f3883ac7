/*
 * Exposes the management center service's operations as static methods, so callers never hold or
 * close a service proxy themselves. Each public method passes a lambda to ExecuteServiceMethod,
 * and that lambda calls the operation of the same name on the proxy. Methods that return a value
 * first declare a local with a preset value, and the lambda overwrites it through the closure.
 * ExecuteServiceMethod gets a proxy from ServiceFactory for the given context, runs the lambda,
 * and closes the proxy in a finally block, so each call opens and closes its own proxy and no
 * state carries over between calls. Some methods ask for the proxy with a null context even though
 * they still pass a context to the operation.
 */
using System;
using System.Collections.Generic;
using Kingdee.BOS;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.Orm.DataEntity;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.DataEntity;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.ProductModel;
namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// The class has no fields or static state, so its methods can be called in any order and from
    /// separate threads without sharing a proxy instance.
    /// </summary>
    public static class ManagementCenterServiceHelper
    {
        #region 构建获取数据中心信息
        /// <summary>
        /// 获取管理服务器私服数据中心信息
        /// </summary>
        public static AbstarctDataCenterInfo GetManagementDataCenterInfo()
        {
            // The null preset is replaced whenever the service call returns, so a null result can
            // only come from the service itself. If the call throws, the exception leaves this
            // method before the return is reached.
            AbstarctDataCenterInfo dc = null;
            // The proxy is requested with a null context because this lookup has no caller context
            // to give.
            ExecuteServiceMethod(null, sc =>
            {
                // dc is captured by the lambda, so this assignment updates the same variable that
                // the return statement reads after ExecuteServiceMethod finishes.
                dc = sc.GetManagementDataCenterInfo();
            });

            // The proxy is already closed by this point, so the returned object must not depend on
            // an open service connection.
            return dc;
        }

        /// <summary>
        /// needGenuine defaults to false and strTenantId to null, and both are passed on unchanged.
        /// ctx is used both to get the proxy and as the first argument of the operation.
        /// </summary>
        public static string GetUserRegistrationCode(Context ctx, bool needGenuine = false, string strTenantId = null)
        {
            // The string.Empty preset is overwritten by the service's return, so callers can still
            // receive null if the service returns null.
            string regCode = string.Empty;
            ExecuteServiceMethod(ctx, sc =>
            {
                regCode = sc.GetUserRegistrationCode(ctx, needGenuine, strTenantId);
            });
            return regCode;
        }

        /// <summary>
        /// The service builds the whole ResultInfo for registering the site, including whether it
        /// succeeded. This method neither checks nor changes it.
        /// </summary>
        public static ResultInfo<string> RegistBusinessAppServer(Context ctx, KDSite site)
        {
            // The null preset is not returned after a completed call, because the lambda always
            // assigns the service's result.
            ResultInfo<string> ret = null;
            ExecuteServiceMethod(ctx, sc =>
            {
                ret = sc.RegistBusinessAppServer(ctx, site);
            });
            return ret;
        }
        #endregion

        #region 通用的处理函数
        /// <summary>
        /// 执行管理中心服务
        /// </summary>
        private static void ExecuteServiceMethod(Context ctx, Action<IManagementCenterService> action)
        {
            // The proxy is fetched before the try block. If GetManagementCenterService throws,
            // there is nothing to close and the finally block is never entered.
            IManagementCenterService mcs = ServiceFactory.GetManagementCenterService(ctx);
            try {
                // Any exception thrown inside the action, including one from the remote operation,
                // reaches the public caller after the finally block runs. Nothing is caught,
                // logged or turned into a default result here.
                action(mcs);
            } finally {
                // This runs on both success and failure, so every proxy obtained above is closed
                // exactly once for each public call.
                ServiceFactory.CloseService(mcs);
            }
        }
        #endregion

        #region 管理中心常规参数功能
        /// <summary>
        /// 管理中心参数包括：
        /// 1、调度参数（调度优先级、高峰调度参数）
        /// 2、数据中心参数（数据中心黑名单、区域列表、可用部署器列表）
        /// </summary>
        public static T GetMCSysParameterValue<T>(Context ctx, string key)
        {
            // default(T) is null for reference types and zero for value types, for example 0 for
            // int or false for bool. The service's value replaces it once the call returns.
            T MCSysParameterValue = default(T);
            ExecuteServiceMethod(ctx, sc =>
            {
                // The type argument T is passed through to the service, so turning the stored
                // parameter value into T happens on the service side and not here.
                MCSysParameterValue = sc.GetMCSysParameterValue<T>(ctx, key);
            });
            return MCSysParameterValue;

        }
        #endregion

        #region 数据中心管理

        /// <summary>
        /// 获取数据中心列表（仅支持数据中心管理内部调用，调用其他云服务需要通过返回的数据中心信息连接数据中心数据库后获取）
        /// </summary>
        /// <param name="ctx">连接SAAS管理数据库的上下文</param>
        /// <param name="curDBCategory">数据中心的产品类型 （只获取值等于curDBCategory的数据中心）</param>
        /// <param name="siteId">连接的站点Id 如果不为空则只获取与siteId关联的数据中心 为空则获取所有 </param>
        /// <param name="TenantId">租户ID 为空则为默认租户 目前一个数据中心只映射到默认租户</param>
        public static List<DataCenter> GetDataCenterList(Context ctx, Context.DataBaseCategory curDBCategory, string siteId = null, string TenantId = null)
        {
            // The null preset is replaced by the service's list, which can itself be null or empty
            // if no data center matches.
            List<DataCenter> ret = null;
            ExecuteServiceMethod(ctx, sc =>
            {
                // All four arguments are passed through unchanged, so a null siteId or TenantId
                // reaches the service as null and is not replaced with a default here.
                ret = sc.GetDataCenterList(ctx, curDBCategory, siteId, TenantId);
            });

            return ret;
        }

        /// <summary>
        /// 获取ISV列表
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static List<ISV> GetISVList(Context ctx)
        {
            // Whatever list the service returns is handed straight back, with no filtering or
            // copying in this method.
            List<ISV> ret = null;
            ExecuteServiceMethod(ctx, sc =>
            {
                ret = sc.GetISVList(ctx);
            });
            return ret;
        }

        /// <summary>
        /// 获取ISV信息
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static ISV GetCurrentISV(Context ctx)
        {
            // The null preset only survives if the service itself returns null for the current
            // ISV.
            ISV ret = null;
            ExecuteServiceMethod(ctx, sc =>
            {
                ret = sc.GetCurrentISV(ctx);
            });
            return ret;
        }

        /// <summary>
        /// 保存ISV信息
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="isv"></param>
        /// <returns></returns>
        public static bool SaveISV(Context ctx, ISV isv)
        {
            // The preset is true, but the service's answer replaces it, so false from the service
            // comes back as false.
            bool ret = true;
            ExecuteServiceMethod(ctx, sc =>
            {
                // The ISV object goes to the service as given; this method does not check any of
                // its fields.
                ret = sc.SaveISV(ctx, isv);
            });
            return ret;
        }

        /// <summary>
        /// 设置当前使用的ISV
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="isv"></param>
        /// <returns></returns>
        public static bool SetCurrentISV(Context ctx, ISV isv)
        {
            // As in SaveISV, the true preset is overwritten by the service's answer once the call
            // returns.
            bool ret = true;
            ExecuteServiceMethod(ctx, sc =>
            {
                ret = sc.SetCurrentISV(ctx, isv);
            });
            return ret;

        }
        #endregion

        #region 安装升级

        /// <summary>
        /// The package rows come back as a DynamicObjectCollection that is neither read nor
        /// filtered here. Its column layout is set by the service.
        /// </summary>
        public static DynamicObjectCollection GetAllPkgInfo(Context ctx)
        {
            DynamicObjectCollection rets = null;
            ExecuteServiceMethod(ctx, sc =>
            {
                rets = sc.GetAllPkgInfo(ctx);
            });
            return rets;
        }

        /// <summary>
        /// mgmt is used to get the proxy and is also the first argument. dc and arg are passed
        /// unchanged, and the StartResult is returned exactly as the service builds it.
        /// </summary>
        public static StartResult CreateDataCenter(Context mgmt, ICreateDataCenter dc, StartArg arg)
        {
            StartResult rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.CreateDataCenter(mgmt, dc, arg);
            });
            return rets;
        }

        /// <summary>
        /// This mirrors CreateDataCenter but takes an IUpgradeDataCenter. Both return a StartResult
        /// and pass the same StartArg type through.
        /// </summary>
        public static StartResult UpgradeDataCenter(Context mgmt, IUpgradeDataCenter dc, StartArg arg)
        {
            StartResult rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.UpgradeDataCenter(mgmt, dc, arg);
            });
            return rets;
        }

        #endregion

        #region 数据中心配置
        /// <summary>
        /// isRegistQueryDb defaults to false and is passed on unchanged. The returned
        /// IDataCenterInfo is the instance the service gives back, not necessarily the one passed
        /// in.
        /// </summary>
        public static IDataCenterInfo SaveBizDataCenter(Context mgmt, IDataCenterInfo dc, bool isRegistQueryDb = false)
        {
            IDataCenterInfo rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.SaveBizDataCenter(mgmt, dc, isRegistQueryDb);
            });
            return rets;
        }
        /// <summary>
        /// This variant takes and returns AbstarctDataCenterInfo instead of IDataCenterInfo.
        /// Whatever object the service returns replaces the null preset.
        /// </summary>
        public static AbstarctDataCenterInfo SaveThirdBizDataCenter(Context mgmt, AbstarctDataCenterInfo dc)
        {
            AbstarctDataCenterInfo rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.SaveThirdBizDataCenter(mgmt, dc);
            });
            return rets;
        }
        /// <summary>
        /// 修改数据中心对应的站点列表
        /// </summary>
        /// <param name="mgmt">管理数据库的上下文</param>
        /// <param name="dcId">要修改的数据中心</param>
        /// <param name="sites">修改时与数据中心关联的站点列表</param>
        public static bool ModifyDataCenterForSite(Context mgmt, string dcId, List<string> sites)
        {
            // The false preset is overwritten by the service's boolean once the call completes.
            bool rets = false;
            ExecuteServiceMethod(mgmt, sc =>
            {
                // The sites list goes to the service as given, so an empty list or null reaches it
                // unchanged.
                rets = sc.ModifyDataCenterForSite(mgmt, dcId, sites);
            });
            return rets;
        }
        #endregion

        #region 数据中心多语言

        /// <summary>
        /// 判断指定的语言id的语言是否被数据中心使用
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dcId"></param>
        /// <param name="localedId"></param>
        /// <returns></returns>
        public static bool MLIsUsed(Context mgmt, string dcId, int localedId)
        {
            // dcId and localedId are passed through as-is. The boolean answer comes entirely from
            // the service.
            bool rets = false;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.MLIsUsed(mgmt, dcId, localedId);
            });
            return rets;
        }

        #endregion

        #region 云存储
        /// <summary>
        /// 绑定云存储账号
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="strAccount"></param>
        /// <param name="strPassword"></param>
        /// <param name="strClientID"></param>
        /// <returns></returns>
        public static bool BindCloudStroageAccount(Context mgmt, string strAccount, string strPassword, string strClientID)
        {
            // The account, password and client ID strings are passed to the service unchanged. No
            // checks on these values happen in this method.
            bool rets = false;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.BindCloudStroageAccount(mgmt, strAccount, strPassword, strClientID);
            });
            return rets;
        }

        /// <summary>
        /// 解绑云存储账号
        /// </summary>
        /// <param name="mgmt"></param>
        /// <returns></returns>
        public static bool UnbindCloudStroageAccount(Context mgmt)
        {
            // Only the management context is passed on; the service decides which bound account to
            // remove.
            bool rets = false;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.UnbindCloudStroageAccount(mgmt);
            });
            return rets;
        }

        /// <summary>
        /// 获取云存储账户信息
        /// </summary>
        /// <param name="mgmt"></param>
        /// <returns></returns>
        public static DynamicObjectCollection GetCloudStroageAccountInfo(Context mgmt)
        {
            // The account information comes back as a DynamicObjectCollection whose columns are
            // set by the service.
            DynamicObjectCollection rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetCloudStroageAccountInfo(mgmt);
            });
            return rets;
        }


        /// <summary>
        /// 登录云端，注意：出错时 { "Token", "Message", "ErrorCode", "StatusCode" }
        /// 无错时{ "Token" }
        /// </summary>
        /// <param name="strAccount"></param>
        /// <param name="strPassword"></param>
        /// <param name="strClientID"></param>
        /// <returns></returns>
        public static IDictionary<string, object> LoginCloudStroage(string strAccount, string strPassword, string strClientID)
        {
            // No context is available here, so the proxy is requested with null and only the three
            // credential strings are sent.
            IDictionary<string, object> rets = null;
            ExecuteServiceMethod(null, sc =>
            {
                // The dictionary is returned exactly as received. This method does not look for
                // Token, ErrorCode or StatusCode, so the caller must tell success from failure by
                // which keys are present.
                rets = sc.LoginCloudStroage(strAccount, strPassword, strClientID);
            });
            return rets;
        }

        /// <summary>
        /// 获取云存储登录信息
        /// </summary>               
        public static IDictionary<string, object> GetCloudStroageLoginInfo(Context mgmt)
        {
            // Unlike LoginCloudStroage, this takes the management context and uses it both for the
            // proxy and as the operation's argument.
            IDictionary<string, object> rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetCloudStroageLoginInfo(mgmt);
            });
            return rets;
        }

        /// <summary>
        ///  检索文件或文件夹列表
        /// </summary>               
        public static IDictionary<string, object> GetCloudStroageDirectoryList(string strToken, string strFolder, string strType)
        {
            // This method takes a token and no context, so the proxy is requested with null.
            // strFolder and strType are passed on unchanged.
            IDictionary<string, object> rets = null;
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetCloudStroageDirectoryList(strToken, strFolder, strType);
            });
            return rets;
        }

        /// <summary>
        ///  删除目标文件
        /// </summary>               
        public static IDictionary<string, object> DeleteCloudStroageFile(string strToken, string strFileID, string strPath)
        {
            // strFileID and strPath are both passed to the service, which decides how to use them.
            IDictionary<string, object> rets = null;
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.DeleteCloudStroageFile(strToken, strFileID, strPath);
            });
            return rets;
        }

        /// <summary>
        ///  获取用户信息
        /// </summary>               
        public static IDictionary<string, object> GetCloudUserInfo(string strToken)
        {
            // As with the other token-based cloud storage calls, the proxy is requested with a
            // null context.
            IDictionary<string, object> rets = null;
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetCloudUserInfo(strToken);
            });
            return rets;
        }

        /// <summary>
        /// 获取数据库服务器上的临时目录
        /// </summary>
        public static string GetDataBaseServerTempDirectory(Context ctx)
        {
            // The string.Empty preset is replaced by the service's directory string, which may be
            // null.
            string rets = string.Empty;
            ExecuteServiceMethod(ctx, sc =>
            {
                rets = sc.GetDataBaseServerTempDirectory(ctx);
            });
            return rets;
        }
        #endregion

        #region 性能监控
        /// <summary>
        /// Returns nothing, so a failure shows up only as an exception propagating from
        /// ExecuteServiceMethod. The parameter list is passed on unchanged.
        /// </summary>
        public static void InsertOperation(Context mgCtx, List<SqlParam> parm)
        {
            ExecuteServiceMethod(mgCtx, sc =>
            {
                sc.InsertOperation(mgCtx, parm);
            });
        }
        /// <summary>
        /// This has the same shape as InsertOperation: a void pass-through whose only failure
        /// signal is an exception.
        /// </summary>
        public static void UpdateOperation(Context mgCtx, List<SqlParam> parm)
        {
            ExecuteServiceMethod(mgCtx, sc =>
            {
                sc.UpdateOperation(mgCtx, parm);
            });
        }
        /// <summary>
        /// The milestone insert forwards the List of SqlParam unchanged, as the operation methods
        /// above do.
        /// </summary>
        public static void InsertMileStone(Context mgCtx, List<SqlParam> parm)
        {
            ExecuteServiceMethod(mgCtx, sc =>
            {
                sc.InsertMileStone(mgCtx, parm);
            });
        }
        /// <summary>
        /// This is the milestone counterpart of UpdateOperation, with the same void pass-through
        /// shape.
        /// </summary>
        public static void UpdateMileStone(Context mgCtx, List<SqlParam> parm)
        {
            ExecuteServiceMethod(mgCtx, sc =>
            {
                sc.UpdateMileStone(mgCtx, parm);
            });
        }
        /// <summary>
        /// This takes a SqlParam array rather than the List used by the insert and update methods,
        /// and passes it to the service as an array.
        /// </summary>
        public static DynamicObjectCollection GetMileStoneInfo(Context mgCtx, SqlParam[] parm)
        {
            DynamicObjectCollection rets = null;
            ExecuteServiceMethod(mgCtx, sc =>
            {
                rets = sc.GetMileStoneInfo(mgCtx, parm);
            });
            return rets;
        }
        #endregion

        #region 租户编排功能
        /// <summary>
        /// The tenant request arrives as a JSON string and the reply comes back as a string. No
        /// context exists here, so the proxy is requested with null.
        /// </summary>
        public static string CreateTenant(string strJSON)
        {
            string rets = null;
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.CreateTenant(strJSON);
            });
            return rets;
        }

        /// <summary>
        /// The JSON is passed unchanged; any parsing or validation happens in the service.
        /// </summary>
        public static string UpdateTenant(string strJSON)
        {
            string rets = null;
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.UpdateTenant(strJSON);
            });
            return rets;
        }

        /// <summary>
        /// This follows the same JSON-in, string-out shape as CreateTenant and UpdateTenant.
        /// </summary>
        public static string DeleteTenant(string strJSON)
        {
            string rets = null;
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.DeleteTenant(strJSON);
            });
            return rets;
        }

        /// <summary>
        /// 获取当前数据中心的版本（all abb gz,默认为空）
        /// </summary>
        public static string GetDataCenterVersion(Context ctx)
        {
            string rets = null;
            // The proxy is requested with a null context even though ctx is passed to the
            // operation below. Only the operation receives the caller's context.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetDataCenterVersion(ctx);
            });
            return rets;
        }

        /// <summary>
        /// 获取当前数据中心的版本描述（abb  gz,默认为空）
        /// </summary>
        public static string GetDataCenterVersionDesc(Context ctx)
        {
            string rets = null;
            // As in GetDataCenterVersion, the proxy comes from a null context while ctx goes to
            // the operation itself.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetDataCenterVersionDesc(ctx);
            });
            return rets;
        }
        #endregion

        #region CRM信息
        /// <summary>
        /// 保存CRM客户信息
        /// </summary>
        /// <param name="custInfo"></param>
        /// <returns></returns>
        public static void SaveCRMCustInfo(CRMServiceCustInfo custInfo)
        {
            // This void call reports a failure only by an exception. custInfo is passed unchanged.
            ExecuteServiceMethod(null, sc =>
            {
                sc.SaveCRMCustInfo(custInfo);
            });
        }

        /// <summary>
        /// 获取CRM客户信息
        /// </summary>
        /// <returns></returns>
        public static CRMServiceCustInfo GetCRMCustInfo(string productCode)
        {
            // productCode is the only input. The null preset is returned only if the service
            // yields null.
            CRMServiceCustInfo custInfo = null;
            ExecuteServiceMethod(null, sc =>
            {
                custInfo = sc.GetCRMCustInfo(productCode);
            });
            return custInfo;
        }
        #endregion

        #region 数据库相关

        public static string GetDataBaseVersion(AbstarctDataCenterInfo dc)
        {
            string rets = null;
            // No context is taken, so the proxy is requested with null and the data center object
            // alone tells the service which database to query.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetDataBaseVersion(dc);
            });
            return rets;
        }

        public static string GetReadCommittedSnapshot(AbstarctDataCenterInfo dc)
        {
            string rets = null;
            // The result comes back as a string, in whatever form the service uses for this
            // setting.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetReadCommittedSnapshot(dc);
            });
            return rets;
        }

        public static string GetTempTableCount(IDataCenterInfo dcInfo)
        {
            string rets = null;
            // This takes IDataCenterInfo rather than AbstarctDataCenterInfo and returns the
            // service's count as a string, not a number.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetTempTableCount(dcInfo);
            });
            return rets;
        }

        public static string GetTempTableDiskSpace(IDataCenterInfo dcInfo)
        {
            string rets = null;
            // Like GetTempTableCount, this returns the service's figure as a string, so any
            // parsing into a number is left to the caller.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetTempTableDiskSpace(dcInfo);
            });
            return rets;
        }
        #endregion

        public static DynamicObject GetDCSafeSetting(Context ctx, string dataCenterId)
        {
            // ctx is used both for the proxy and as the first argument. The settings come back as
            // a DynamicObject whose fields are set by the service.
            DynamicObject rets = null;
            ExecuteServiceMethod(ctx, sc =>
            {
                rets = sc.GetDCSafeSetting(ctx, dataCenterId);
            });
            return rets;
        }

        public static string GetTenantIdByHost(Context ctx, string host)
        {
            // host is passed unchanged, and the tenant id string is whatever the service returns
            // for it.
            string rets = null;
            ExecuteServiceMethod(ctx, sc =>
            {
                rets = sc.GetTenantIdByHost(ctx, host);
            });
            return rets;
        }


        #region SaaS安装调用
        /// <summary>
        /// 验证授权文件和部署器
        /// </summary>
        public static ValidateInstallResult ValidateInstallerByParam(Context mgmt, ValidateInstallParam param)
        {
            // The ValidateInstallResult is built by the service and returned without being checked
            // here.
            ValidateInstallResult rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.ValidateInstallerByParam(mgmt, param);
            });
            return rets;
        }

        public static MCInfo GetMCInfo(Context mgmt, string clientToken)
        {
            // clientToken is passed to the service with mgmt, and the MCInfo it returns replaces
            // the null preset.
            MCInfo rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetMCInfo(mgmt, clientToken);
            });
            return rets;
        }

        public static KDProductServiceInfo GetProductServiceInfo(Context ctx)
        {
            // ctx alone is sent, and the service decides which product service information to
            // return.
            KDProductServiceInfo rets = null;
            ExecuteServiceMethod(ctx, sc =>
            {
                rets = sc.GetProductServiceInfo(ctx);
            });
            return rets;
        }

        public static KDServiceValidateResult ServiceAvailabilityValidate(Context ctx, bool isOnline = false, string patchNO = null, StartPkgInfo installArgs = null)
        {
            KDServiceValidateResult rets = null;
            // isOnline defaults to false here, and patchNO is passed on with ctx and isOnline.
            ExecuteServiceMethod(ctx, sc =>
            {
                rets = sc.ServiceAvailabilityValidate(ctx, isOnline, patchNO);
            });
            return rets;
        }

        public static DCVersionInfo GetDataCenterVersionInfo(Context mgmt, string dcId)
        {
            // dcId is passed unchanged, and the DCVersionInfo returned by the service replaces the
            // null preset.
            DCVersionInfo rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetDataCenterVersionInfo(mgmt, dcId);
            });
            return rets;
        }

        /// <summary>
        /// 验证当前令牌是否可用
        /// </summary>
        /// <param name="mcCtx"></param>
        /// <param name="userToken"></param>
        /// <param name="tenantId"></param>
        /// <returns></returns>
        public static string CheckUserToken(Context mcCtx, string userToken, string tenantId)
        {
            // The string.Empty preset is replaced by the service's reply, so the caller sees
            // exactly what the service returns about the token.
            string result = string.Empty;
            ExecuteServiceMethod(mcCtx, sc =>
            {
                result = sc.CheckUserToken(mcCtx, userToken, tenantId);
            });
            return result;
        }

        /// <summary>
        /// 服务使用期限
        /// </summary>
        /// <param name="mgCtx"></param>
        /// <param name="isOnline"></param>
        /// <returns></returns>
        public static ResultInfo<int> ServiceDeadlineValidate(Context mgCtx, bool isOnline = true)
        {
            // The preset has Successful set to false, but the service's ResultInfo replaces it
            // whenever the call returns. isOnline defaults to true here, unlike
            // ServiceAvailabilityValidate, where it defaults to false.
            ResultInfo<int> result = new ResultInfo<int>() { Successful = false };
            ExecuteServiceMethod(mgCtx, sc =>
            {
                result = sc.ServiceDeadlineValidate(mgCtx, isOnline);
            });
            return result;
        }

        /// <summary>
        /// 根据数据中心ID获取对应站点HostNumber
        /// </summary>
        /// <param name="mcCtx"></param>
        /// <param name="dcId"></param>
        /// <returns></returns>
        public static string GetHostNumberByDataCenterId(Context mcCtx, string dcId)
        {
            // The string.Empty preset is overwritten by the service's HostNumber string once the
            // call completes.
            string result = string.Empty;
            ExecuteServiceMethod(mcCtx, sc =>
            {
                result = sc.GetHostNumberByDataCenterId(mcCtx, dcId);
            });
            return result;
        }
        #endregion
        #region 网关设备
        /// <summary>
        /// 根据数据中心ID关闭对应的站点、网关设备和WS
        /// </summary>
        /// <param name="mcCtx"></param>
        /// <param name="dcId"></param>
        /// <returns></returns>
        public static List<string> StopSiteByDCId(Context mcCtx, string dcId)
        {
            // The new empty list is only a preset. The service's list replaces it, and that list
            // may be null.
            List<string> result = new List<string>();
            ExecuteServiceMethod(mcCtx, sc =>
            {
                result = sc.StopSiteByDCId(mcCtx, dcId);
            });
            return result;
        }
        /// <summary>
        /// 启动站点
        /// </summary>
        /// <param name="mcCtx"></param>
        /// <param name="siteIds"></param>
        /// <returns></returns>
        public static List<string> StartSite(Context mcCtx, List<string> siteIds)
        {
            // As in StopSiteByDCId, the empty preset list is discarded in favour of whatever the
            // service returns.
            List<string> result = new List<string>();
            ExecuteServiceMethod(mcCtx, sc =>
            {
                result = sc.StartSite(mcCtx, siteIds);
            });
            return result;
        }
        #region MC总院MC客户端对接
        /// <summary>
        /// 验证并注册数据中心(供MC客户端调用)
        /// </summary>
        /// <param name="mcCtx"></param>
        /// <param name="dataCenterInfo"></param>
        /// <returns></returns>
        public static ResultInfo<IDataCenterInfo> ValidateAndRegistDataCenter(Context mcCtx, IDataCenterInfo dataCenterInfo)
        {
            ResultInfo<IDataCenterInfo> result=null;
            // mcCtx is used only to get the proxy and is not passed to the operation, which
            // receives only dataCenterInfo.
            ExecuteServiceMethod(mcCtx, sc =>
            {
                result = sc.ValidateAndRegistDataCenter(dataCenterInfo);
            });
            return result;
        }
        #endregion
        #endregion

        #region 短信
        public static Dictionary<string, string> GetdcIdList(Context mcCtx, List<string> dcIds)
        {
            // The dcIds list is passed unchanged, and the dictionary returned by the service
            // replaces the null preset.
            Dictionary<string, string> result = null;
            ExecuteServiceMethod(mcCtx, sc =>
            {
                result = sc.GetdcIdList(mcCtx, dcIds);
            });
            return result;
        }

        public static int GetSMSCount(Context mcCtx,string tenantId)
        {
            // The preset 0 is overwritten by the service's count once the call returns.
            int result = 0;
            ExecuteServiceMethod(mcCtx, sc =>
            {
                result = sc.GetSMSCount(mcCtx,tenantId);
            });
            return result;
        }

        public static bool SetSMSCount(Context mcCtx, string tenantId,int smsaddcount)
        {
            // smsaddcount is passed as given together with tenantId, and the service's boolean
            // replaces the false preset.
            bool result = false;
            ExecuteServiceMethod(mcCtx, sc =>
            {
                result = sc.SetSMSCount(mcCtx, tenantId,smsaddcount);
            });
            return result;
        }
        #endregion

        #region 权限优化
        /// <summary>
        /// 通过全局据中心ID获取dcid
        /// </summary>
        /// <param name="gdcid"></param>
        /// <returns></returns>
        public static string GetDbidByGDCID(Context mgmt, string gdcid)
        {
            // The empty preset is replaced by the service's answer. mgmt only selects the proxy,
            // because the operation receives gdcid alone.
            string dcid = "";
            ExecuteServiceMethod(mgmt, sc =>
            {
                dcid = sc.GetDbidByGDCID(gdcid);
            });
            return dcid;
        }

        /// <summary>
        /// 依据dcid获取gdcid
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dataCenterId"></param>
        /// <returns></returns>
        public static string GetGlobalDCID(Context mgmt, string dataCenterId)
        {
            // Unlike GetDbidByGDCID, this passes mgmt to the operation as well as using it for the
            // proxy.
            string gdcid = "";
            ExecuteServiceMethod(mgmt, sc =>
            {
                gdcid = sc.GetGlobalDCID(mgmt, dataCenterId);
            });
            return gdcid;
        }

        #endregion

        #region 数据中心版本升级
        /// <summary>
        /// 获取当前数据中心全量上报信息
        /// </summary>
        /// <param name="mgmt"></param>
        /// <returns></returns>
        public static UploadFullDCInfo GetUploadFullDCInfo(Context mgmt, string dataCenterId)
        {
            // A new UploadFullDCInfo is created only as a preset and is discarded once the service
            // returns its own instance.
            UploadFullDCInfo fullDCInfo = new UploadFullDCInfo();
            ExecuteServiceMethod(mgmt, sc =>
            {
                fullDCInfo = sc.GetUploadFullDCInfo(mgmt, dataCenterId);
            });
            return fullDCInfo;
        }
        /// <summary>
        /// 保存当前数据中心上报日期
        /// 保存当前数据中心上报PATCHNO
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="uploadDate"></param>
        public static void ChangeUploadDate(Context mgmt, string dataCenterId, DateTime? uploadDate)
        {
            // uploadDate is a nullable DateTime, so null is passed to the service as null rather
            // than replaced with a date here.
            ExecuteServiceMethod(mgmt, sc =>
            {
                sc.ChangeUploadDate(mgmt, dataCenterId, uploadDate);
            });
        }
        /// <summary>
        /// 保存数据中心信息
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dataCenterId"></param>
        /// <param name="ptNo"></param>
        public static void SaveDataCenterInfo(Context mgmt, string dataCenterId, string ptNo = "")
        {
            // ptNo defaults to an empty string and is passed on unchanged together with
            // dataCenterId.
            ExecuteServiceMethod(mgmt, sc =>
            {
                sc.SaveDataCenterInfo(mgmt, dataCenterId, ptNo);
            });
        }
        #endregion

        #region UAC长连接缓存并发
        /// <summary>
        /// 根据数据中心获取数据中心关联的租户是否支持UAC长连接信息
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="datacenterId"></param>
        /// <returns></returns>
        public static List<ClientMcInfo> GetMCTenantInfos(Context mgmt, string datacenterId)
        {
            List<ClientMcInfo> mcInfos = null;
            // The proxy is requested with a null context while mgmt is passed to the operation, so
            // the caller's context reaches only the operation itself.
            ExecuteServiceMethod(null, sc =>
            {
                mcInfos = sc.GetMCTenantInfos(mgmt, datacenterId);
            });
            return mcInfos;
        }

        /// <summary>
        /// 根据数据中心获取数据中心关联的租户是否支持UAC长连接信息
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="datacenterId"></param>
        /// <returns></returns>
        public static ClientMcInfo GetMCTenantInfo(Context mgmt, string datacenterId)
        {
            ClientMcInfo mcInfo = null;
            // This is the single-item form of GetMCTenantInfos, with the same null-context proxy
            // and mgmt passed to the operation.
            ExecuteServiceMethod(null, sc =>
            {
                mcInfo = sc.GetMCTenantInfo(mgmt, datacenterId);
            });
            return mcInfo;
        }

        /// <summary>
        /// 推送通知SDK中心，清除缓存
        /// </summary>
        /// <param name="mgctx"></param>
        /// <param name="cacheJsonData"></param>
        public static void NoticeAppToUpdateCache(Context mgctx, string cacheJsonData)
        {
            // cacheJsonData is passed as a raw string; any JSON parsing happens in the service. As
            // a void call, it reports failure only by an exception.
            ExecuteServiceMethod(mgctx, sc =>
            {
                sc.NoticeAppToUpdateCache(mgctx, cacheJsonData);
            });
        }

        /// <summary>
        /// 推送通知SDK中心，更新插件
        /// </summary>
        /// <param name="mgctx"></param>
        public static void NoticeAppToUpdatePlugin(Context mgctx)
        {
            // Only the context is sent. As a void call, it reports failure only by an exception.
            ExecuteServiceMethod(mgctx, sc =>
            {
                sc.NoticeAppToUpdatePlugin(mgctx);
            });
        }
        #endregion

        #region 迁移工具获取数据中心包括的查询库
        public static string GetQueryDbId(Context mgmt, string dataCenterId)
        {
            // mgmt selects the proxy only; the operation receives just dataCenterId.
            string rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetQueryDbId(dataCenterId);
            });
            return rets;
        }

        #endregion

        #region 设置用户登录安全日志
        /// <summary>
        /// 获取账套表数据中心表的安全配置
        /// </summary>
        /// <param name="mgmt"></param>
        /// <returns></returns>
        public static string GetMCLoginSecurityParameter(Context mgmt)
        {
            // The operation takes no arguments, so mgmt is used only to get the proxy.
            string rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetMCLoginSecurityParameter();
            });
            return rets;
        }

        /// <summary>
        /// 设置账套表数据中心表的安全配置
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public static bool SetMCLoginSecurityParameter(Context mgmt, string parameter)
        {
            // parameter is passed as a string, and the service's boolean replaces the false
            // preset.
            bool rets = false;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.SetMCLoginSecurityParameter(parameter);
            });
            return rets;
        }
        #endregion

        #region 任务单运行服务器IP

        /// <summary>
        /// 根据数据中心ID，获取其对应的数据库IP地址
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dbId"></param>
        /// <returns></returns>
        public static string GetDBServerIpByDBId(Context mgmt, string dbId)
        {
            // dbId is the only argument sent; mgmt serves only to obtain the proxy.
            string rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetDBServerIpByDBId(dbId);
            });
            return rets;
        }


        /// <summary>
        /// 根据数据中心ID，获取其对应的数据库名称
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dbId"></param>
        /// <returns></returns>
        public static string GetDataBaseName(Context mgmt, string dbId)
        {
            // Same shape as GetDBServerIpByDBId: mgmt picks the proxy and only dbId reaches the
            // operation.
            string rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetDataBaseName(dbId);
            });
            return rets;
        }

        /// <summary>
        /// 数据中心是否允许本地执行
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dbId"></param>
        /// <returns></returns>
        public static bool IsDBAllowRunTask(Context mgmt, string dbId)
        {
            // The false preset is overwritten by the service's answer for the given dbId.
            bool rets = false;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.IsDBAllowRunTask(dbId);
            });
            return rets;
        }

        /// <summary>
        /// 设置某个数据中心为独占或者开放
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dbId"></param>
        /// <returns></returns>
        public static bool SetDBRunTask(Context mgmt, string dbId)
        {
            // Only dbId is sent, so the service decides the new setting. The boolean it returns
            // replaces the false preset.
            bool rets = false;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.SetDBRunTask(dbId);
            });
            return rets;
        }
        #endregion

        #region ---商云流量管控
        public static string GetTianTiFlowStroageReportApiInfo(Context mgmt)
        {
            // The operation takes no arguments. mgmt only selects the proxy, and the API
            // information comes back as a string.
            string rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetTianTiFlowStroageReportApiInfo();
            });
            return rets;
        }

        public static string GetTianTiFlowStroageUsedApiInfo(Context mgmt)
        {
            // This has the same shape as GetTianTiFlowStroageReportApiInfo: a string reply with no
            // arguments passed.
            string rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetTianTiFlowStroageUsedApiInfo();
            });
            return rets;
        }

        public static FlowControlInfo GetFlowControlInfo(Context mgmt, string tenantId, Enu_FlowCrlType type)
        {
            // tenantId and type are sent without the context. The FlowControlInfo returned by the
            // service replaces the null preset.
            FlowControlInfo rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetFlowControlInfo(tenantId, type);
            });
            return rets;
        }

        public static List<FlowStorageUsedModel> GetFlowStorageUsedList(Context mgmt)
        {
            // The list comes straight from the service and may be null or empty; nothing is
            // filtered here.
            List<FlowStorageUsedModel> rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetFlowStorageUsedList();
            });
            return rets;
        }

        public static bool SaveFlowStorageUsed(Context mgmt, List<FlowStorageUsedModel> lstFlowStorage)
        {
            // The true preset is overwritten by the service's answer, so a false from the save is
            // returned as false.
            bool rets = true;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.SaveFlowStorageUsed(lstFlowStorage);
            });
            return rets;
        }

        public static bool UpdateFlowControlInfo(Context mgmt, FlowStorageUpdateInfo info)
        {
            // info is passed unchanged, and the service's boolean replaces the true preset once
            // the call returns.
            bool rets = true;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.UpdateFlowControlInfo(info);
            });
            return rets;
        }
        #endregion

        #region 总部UAC

        /// <summary>
        /// The user information is passed unchanged with mgmt. Failures surface only as exceptions,
        /// since nothing is returned.
        /// </summary>
        public static void SaveDCRegUserInfo(Context mgmt, LoggedOnUserInfo dcRegUser)
        {
            ExecuteServiceMethod(mgmt, sc =>
            {
                sc.SaveDCRegUserInfo(mgmt, dcRegUser);
            });
        }

        public static List<LoggedOnUserInfo> GetDCRegUserInfo(Context mgmt)
        {
            // The list returned by the service replaces the null preset and may be empty.
            List<LoggedOnUserInfo> rets = null;
            ExecuteServiceMethod(mgmt, sc =>
            {
                rets = sc.GetDCRegUserInfo(mgmt);
            });
            return rets;
        }
        #endregion

        #region 客户端插件同步到BOSSERVCE
        public static string GetDcDataBaseVersion(AbstarctDataCenterInfo dc)
        {
            string rets = null;
            // No context is taken, so the proxy is requested with null and the data center object
            // is the only input.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetDcDataBaseVersion(dc);
            });
            return rets;
        }

        #endregion

        #region 账套数据加密服务
        public static DataCenterEncryptionInfo GetUserPrivateKeyInfo(Context ctx, string dbid)
        {
            DataCenterEncryptionInfo rets = null;
            // The proxy is requested with a null context while ctx and dbid are passed to the
            // operation, so the caller's context reaches only the operation.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetUserPrivateKeyInfo(ctx, dbid);
            });
            return rets;
        }

        public static bool UpdateUserPrivateKeyInfo(Context ctx, string dbid, string encrytpitonType)
        {
            bool rets = false;
            // encrytpitonType is passed as a string together with ctx and dbid, and the service's
            // boolean replaces the false preset.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.UpdateUserPrivateKeyInfo(ctx, dbid, encrytpitonType);
            });
            return rets;
        }

        public static bool GetQueryDbIsableConnect(Context mgmt, string queryDbId)
        {
            bool rets = false;
            // The proxy again comes from a null context, while mgmt and queryDbId are passed to
            // the operation. The boolean answer comes entirely from the service.
            ExecuteServiceMethod(null, sc =>
            {
                rets = sc.GetQueryDbIsableConnect(mgmt,queryDbId);
            });
            return rets;
        }
        #endregion


    }
}
