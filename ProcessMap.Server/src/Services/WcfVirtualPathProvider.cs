/*
 * Virtual path provider that forwards every call to the provider registered before it, Previous.
 * The only change is in FileExists, for .svc paths that start with a tilde; all other overrides
 * pass their arguments through unchanged.
 */
namespace ProcessMap.Server.Services
{
    using System;
    using System.Collections;
    using System.Runtime.Remoting;
    using System.Security.Permissions;
    using System.Web.Caching;
    using System.Web.Hosting;

    public class WcfVirtualPathProvider : VirtualPathProvider
    {
        public override string CombineVirtualPaths(string basePath, string relativePath)
        {
            return Previous.CombineVirtualPaths(basePath, relativePath);
        }

        public override ObjRef CreateObjRef(Type requestedType)
        {
            return Previous.CreateObjRef(requestedType);
        }

        public override bool DirectoryExists(string virtualDir)
        {
            return Previous.DirectoryExists(virtualDir);
        }

        public override bool FileExists(string virtualPath)
        {
            string pathToTest = virtualPath;

            // We need to remove the Leading "~" otherwise FileExist will always return false
            if (virtualPath.StartsWith("~", StringComparison.Ordinal) && virtualPath.EndsWith(".svc", StringComparison.InvariantCultureIgnoreCase))
            {
                pathToTest = virtualPath.Remove(0, 1);
            }

            return Previous.FileExists(pathToTest);
        }

        public override CacheDependency GetCacheDependency(string virtualPath, IEnumerable virtualPathDependencies, DateTime utcStart)
        {
            return Previous.GetCacheDependency(virtualPath, virtualPathDependencies, utcStart);
        }

        public override string GetCacheKey(string virtualPath)
        {
            return Previous.GetCacheKey(virtualPath);
        }

        public override VirtualDirectory GetDirectory(string virtualDir)
        {
            return Previous.GetDirectory(virtualDir);
        }

        public override VirtualFile GetFile(string virtualPath)
        {
            // Files are still returned by the previous provider. Only the existence check differs,
            // so GetFile receives the path with its tilde.
            return Previous.GetFile(virtualPath);
        }

        public override string GetFileHash(string virtualPath, IEnumerable virtualPathDependencies)
        {
            return Previous.GetFileHash(virtualPath, virtualPathDependencies);
        }
    }
}
