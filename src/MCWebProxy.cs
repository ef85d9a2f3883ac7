/*
 * Upgrades or creates the management console by filling a caller-supplied data center object and
 * passing it to the management center service, and reduces package infos to plain ids. UpgradeMC
 * and CreateMC run the same steps in the same order. They set the operation type, fill Sites from
 * the console sites, and fetch the packages still needed for data center "999". They then wrap
 * those packages in a StartArg aimed at that same id and map a failed result to a message in
 * errMsg.
 */
using System.Collections.Generic;
using System.Linq;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.Package.ProductModel;

namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// 平台和应用Web同步方法
    /// </summary>
    public static class MCWebProxy
    {
        /// <summary>
        /// 获取数据中心需升级的补丁
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dcId">数据中心</param>
        /// <returns>补丁标识列表</returns>
        public static List<string> GetNeedUpgradePkgs(Context ctx, string dcId)
        {
            // Keeps only PkgId from each returned package info, in the order the service gives
            // them; items with ids "P1" and "P2" become ["P1", "P2"]. A null list from the helper
            // would make Select throw ArgumentNullException.
            return PackageServiceHelper.GetNeedUpgradePkgs(ctx, dcId).Select(item => item.PkgId).ToList();
        }

        /// <summary>
        /// 升级主控台
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dc"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static bool UpgradeMC(Context mgmt, IUpgradeDataCenter dc, out string errMsg)
        {
            errMsg = "";

            // Type and Sites must be set on dc before UpgradeDataCenter receives it; each console
            // site becomes a DCRefSiteInfo holding only its id and its deploy site's display name.
            dc.OperationType = DataCenterOperationType.Upgrade;
            dc.Sites = PackageServiceHelper.GetMCSites(mgmt).Select(item => new DCRefSiteInfo()
            {
                Id = item.Id,
                DisplayName = item.DeploySite.DisplayName
            }).ToList();

            // 获取管理中心的补丁列表
            var pkgIds = PackageServiceHelper.GetNeedUpgradePkgs(mgmt, "999");
            var upgradeArg = new StartArg()
            {
                BatchNum = "Upgrade",
                IgnoreWarning = true,
                InstallItem = new InstallItem() { DataCenterIds = new List<string>() { "999" } },
                PkgIds = pkgIds
            };
            var upgradeRet = ManagementCenterServiceHelper.UpgradeDataCenter(mgmt, dc, upgradeArg);
            if (upgradeRet.Result != OpeResult.Success)
            {
                // Any result other than Success counts as failure, and the result's Chinese
                // message is handed back while false is returned.
                errMsg = upgradeRet.GetMsg(MsgType.CHN);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 创建主控台
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dc"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static bool CreateMC(Context mgmt, ICreateDataCenter dc, out string errMsg)
        {
            errMsg = "";
            // Matches UpgradeMC step for step; only the operation type and the final service call
            // differ.
            dc.OperationType = DataCenterOperationType.Create;
            dc.Sites = PackageServiceHelper.GetMCSites(mgmt).Select(item => new DCRefSiteInfo()
            {
                Id = item.Id,
                DisplayName = item.DeploySite.DisplayName
            }).ToList();

            var pkgIds = PackageServiceHelper.GetNeedUpgradePkgs(mgmt, "999");
            var createArg = new StartArg()
            {
                BatchNum = "Upgrade",
                IgnoreWarning = true,
                InstallItem = new InstallItem() { DataCenterIds = new List<string>() { "999" } },
                PkgIds = pkgIds
            };
            var createRet = ManagementCenterServiceHelper.CreateDataCenter(mgmt, dc, createArg);
            if (createRet.Result != OpeResult.Success)
            {
                errMsg = createRet.GetMsg(MsgType.CHN);
                return false;
            }

            return true;
        }
    }
}
