/*
 * Exposes five cloud operations: upload progress reporting, file encryption and decryption, and
 * password validation for a local file or one on a cloud disk. Each opens an ICloudOpeService with
 * the given context, makes a single call and closes the service in finally. Return values are
 * passed straight through, and exceptions from the service reach the caller after the service is
 * closed.
 */
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.DataEntity;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public static class CloudOpeServiceHelper
    {
        //断点续传
        public static ReportResult ReportUploadProgress(Context mmgt, FileUploadProgress prg)
        {
            var service = ServiceFactory.GetService<ICloudOpeService>(mmgt);
            try
            {
                // Only this call hands the context on to the service. The encrypt, decrypt and
                // validate calls pass only file and password data.
                return service.ReportUploadProgress(mmgt, prg);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// The optional target is forwarded as given, null included. What happens with a null
        /// target is decided by the service.
        /// </summary>
        public static string EncryptFile(Context mmgt, string file, string pwd, string target = null)
        {
            var service = ServiceFactory.GetService<ICloudOpeService>(mmgt);
            try
            {
                return service.EncryptFile(file, pwd, target);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static string DecryptFile(Context mmgt, string file, string pwd, string target = null)
        {
            var service = ServiceFactory.GetService<ICloudOpeService>(mmgt);
            try
            {
                return service.DecryptFile(file, pwd, target);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static bool ValidatePwd(Context mmgt, string file, string pwd)
        {
            var service = ServiceFactory.GetService<ICloudOpeService>(mmgt);
            try
            {
                return service.ValidatePwd(file, pwd);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// The uri, fileName and token are passed through untouched along with pwd, and no context
        /// reaches the service here.
        /// </summary>
        public static bool ValidatePwdAtCloudDisk(Context mmgt, string uri, string fileName, string token, string pwd)
        {
            var service = ServiceFactory.GetService<ICloudOpeService>(mmgt);
            try
            {
                return service.ValidatePwdAtCloudDisk(uri, fileName, token, pwd);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
