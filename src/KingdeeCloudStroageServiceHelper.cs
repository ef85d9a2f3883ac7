/*
 * Exposes the cloud storage service to callers that hold only a Context. Every static method asks
 * ServiceFactory for an IKingdeeCloudStroageService bound to the given context, forwards its
 * arguments to the service method of the same name, and closes the service in a finally block, so
 * the service is released whether the call returns or throws. The methods fall into two groups:
 * one works with a plain string token and returns dictionaries or booleans, the other works with a
 * CloudStorageToken and returns ResultInfo or cloud storage entities. No state is kept between
 * calls, and each call opens and closes its own service.
 */
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;
using System.Collections.Generic;

namespace Kingdee.BOS.MC.ServiceHelper {
    /// <summary>
    /// Has no fields, so nothing is shared here between calls. A token returned by a login method
    /// belongs to the caller, who passes it back into the later methods of the same group.
    /// </summary>
    public class KingdeeCloudStroageServiceHelper {
        /// <summary>
        /// 云盘用户登录
        /// </summary>
        public static string LoginCloudStroage(Context ctx, string clientId, string user, string password, bool psdIsEncrypted) {
            // The service is obtained before the try, so if GetService itself throws, there is
            // nothing to close and CloseService is not reached.
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(ctx);
            try {
                // The return value is computed before the finally block runs. An exception from
                // the service call still reaches the caller, after the service has been closed.
                return service.LoginCloudStroage(clientId, user, password, psdIsEncrypted);
            } finally {
                // Runs on both success and failure, so each GetService in this class is paired
                // with exactly one CloseService.
                ServiceFactory.CloseService(service);
            }
        }



        /// <summary>
        /// 获得云文件列表
        /// </summary>
        public static IDictionary<string, JSONObject> GetK3CloudStroageFilesList(Context ctx, string token, bool isAllDirectories) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(ctx);
            try {
                // isAllDirectories is forwarded untouched. The dictionary comes straight from the
                // service, and this helper does not filter or rebuild it.
                return service.GetK3CloudStroageFilesList(token, isAllDirectories);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 删除云文件
        /// </summary>
        public static bool DeleteCloudStroageFile(Context ctx, string token, string fileId, string path) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(ctx);
            try {
                // The boolean comes directly from the service. No check of fileId or path is made
                // here, so null or empty values reach the service as given.
                return service.DeleteCloudStroageFile(token, fileId, path);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获得账户信息
        /// </summary>
        public static IDictionary<string, string> GetUserCloudStroageInfo(Context ctx, string token) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(ctx);
            try {
                return service.GetUserCloudStroageInfo(token);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 在云盘验证文件密码
        /// </summary>
        public static bool ValidatePwdAtCloudDisk(Context ctx, string token, string fileName, string pwd) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(ctx);
            try {
                // pwd is forwarded as received. This helper does not trim or hash it.
                return service.ValidatePwdAtCloudDisk(token, fileName, pwd);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获得管理中心已绑定的团队或者个人空间账号信息
        /// </summary>
        /// <param name="type">1：个人空间账户信息 2：团队空间账户信息</param>
        public static BusinessEntity.ManageCenter.CloudStorageAccountInfo GetBindAccountInfo(Context mgCtx, int type) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                // Unlike the string-token methods, this call hands mgCtx to the service method as
                // well as using it to obtain the service. type is passed through with no check
                // that it is 1 or 2.
                return service.GetBindAccountInfo(mgCtx, type);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 保存云空间账号信息
        /// </summary>
        public static BusinessEntity.ResultInfo SaveCloudAccountInfo(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageAccountInfo csAccountInfo) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                // csAccountInfo is forwarded as given, and the ResultInfo outcome is returned
                // without being inspected here.
                return service.SaveCloudAccountInfo(mgCtx, csAccountInfo);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 删除管理中心已绑定的团队或者个人空间账号信息
        /// </summary>
        /// <param name="type">1：个人空间账户信息 2：团队空间账户信息</param>
        public static BusinessEntity.ResultInfo RemoveBindAccountInfo(Context mgCtx, int type) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                // Takes the same type codes as GetBindAccountInfo. Any other value reaches the
                // service unchanged.
                return service.RemoveBindAccountInfo(mgCtx, type);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 登录云盘.如果该账号从未登录过云空间，则会提示【您的空间不存在，请登录云盘web端进行初始化】
        /// </summary>
        public static BusinessEntity.ResultInfo<BusinessEntity.ManageCenter.CloudStorageToken> LoginCloudStorage(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageAccountInfo csAccountInfo) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                // Here mgCtx only selects the service, and the service method receives just
                // csAccountInfo. The returned ResultInfo carries a CloudStorageToken, the type the
                // later token-object methods take.
                return service.LoginCloudStorage(csAccountInfo);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取云盘 团队列表及角色信息
        /// </summary>
        /// <param name="token">token：平台api登录接口返回的token</param>
        public static List<BusinessEntity.ManageCenter.CloudStorageTeamInfo> GetCloudStorageTeamInfoList(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageToken token) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                // The token is passed as the whole CloudStorageToken object, not as a string as in
                // the older methods above.
                return service.GetCloudStorageTeamInfoList(token);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取云文件列表（面向用户）
        /// </summary>
        public static List<BusinessEntity.ManageCenter.CloudStorageFileInfo> GetAppFileList(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageToken token) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                return service.GetAppFileList(token);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取文件列表
        /// </summary>
        public static List<BusinessEntity.ManageCenter.CloudStorageFileInfo> GetFileList(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageToken token, string folderId) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                // folderId is forwarded unchanged, including null or empty, and its meaning is
                // left to the service.
                return service.GetFileList(token, folderId);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取云盘空间信息
        /// </summary>
        public static BusinessEntity.ManageCenter.CloudStorageInfo GetCloudStorageSizeInfo(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageToken token) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                return service.GetCloudStorageSizeInfo(token);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        public static BusinessEntity.ResultInfo DeleteFile(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageToken token, string fileId) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                // Returns a ResultInfo rather than the bool that DeleteCloudStroageFile returns.
                // Each delete method uses its own kind of token.
                return service.DeleteFile(token, fileId);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取文件夹。（从K/3M BOS环境中获取文件返回的文件类型只有：文件夹、文本文件、二进制文件、压缩文件，重点关注文本文件--它可以被在线编辑，增加版本信息等）
        /// </summary>
        public static List<BusinessEntity.ManageCenter.CloudStorageFolerInfo> GetFolderList(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageToken token, string folderId) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                return service.GetFolderList(token, folderId);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 校验团队云盘的文件密码
        /// </summary>
        public static BusinessEntity.ResultInfo ValidateFileEntryedPwd(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageToken token, string fileName, string pwd) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                // Token-object counterpart of ValidatePwdAtCloudDisk. The outcome comes back in a
                // ResultInfo instead of a bool.
                return service.ValidateFileEntryedPwd(token, fileName, pwd);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 添加操作记录
        /// </summary>
        /// <param name="recordInfo">操作记录实体信息</param>
        public static BusinessEntity.ManageCenter.CloudStorageOperationRecordInfo AddOperationRecrod(Context mgCtx, BusinessEntity.ManageCenter.CloudStorageOperationRecordInfo recordInfo) {
            IKingdeeCloudStroageService service = ServiceFactory.GetService<IKingdeeCloudStroageService>(mgCtx);
            try {
                // As with the account methods, mgCtx is passed into the service call too. The
                // record entity the service returns is handed back unchanged.
                return service.AddOperationRecrod(mgCtx, recordInfo);
            } finally {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
