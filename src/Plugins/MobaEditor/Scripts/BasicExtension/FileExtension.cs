/*
 * Path and folder helpers. Bundle names get the BUNDLESUFFIX suffix, and asset names are cut from
 * bundle names; both results are kept in static maps keyed by input. The folder helpers recurse:
 * ScanFolder reports each file the filter does not reject relative to a root, CleanFolder empties
 * a folder, and CopyFolder copies a tree while skipping named subfolders.
 */
using System.IO;
using System.Collections.Generic;
using System;


namespace Plugins.MobaEditor.Scripts.BasicExtension
{
    public static class FileExtension
    {
        private static Dictionary<string, string> bundleNameDic = new Dictionary<string, string>();
        private static string GetBundleName(string bundleName)
        {
            string retBundleName;
            if (!bundleNameDic.TryGetValue(bundleName, out retBundleName))
            {
                retBundleName = bundleName;
                // The suffix counts as present anywhere in the name, not only at the end; for
                // example, "hero/a" becomes "hero/a.assetbundle", while "x.assetbundle.bak" stays
                // unchanged.
                if (bundleName.LastIndexOf(UnityExtensionSpec.BUNDLESUFFIX, StringComparison.Ordinal) == -1)
                {
                    retBundleName += UnityExtensionSpec.BUNDLESUFFIX;
                }

                bundleNameDic.Add(bundleName, retBundleName);
            }

            return retBundleName;
        }

        private static Dictionary<string, string> assetNameDic = new Dictionary<string, string>();
        private static string GetAssetName(string bundleName)
        {
            string retAssetName;
            if (!assetNameDic.TryGetValue(bundleName, out retAssetName))
            {
                // Cuts at the last suffix, then keeps the text after the last '/'; for example,
                // "ui/main.assetbundle" gives "main", and a name with no slash keeps all its
                // remaining text.
                int sufIndex = bundleName.LastIndexOf(UnityExtensionSpec.BUNDLESUFFIX, StringComparison.Ordinal);
                retAssetName = sufIndex == -1 ? bundleName : bundleName.Substring(0, sufIndex);

                sufIndex = retAssetName.LastIndexOf('/');
                retAssetName = retAssetName.Substring(sufIndex + 1);

                assetNameDic.Add(bundleName, retAssetName);
            }

            return retAssetName;
        }

        public static string GetSuffix(string path)
        {
            if (string.IsNullOrEmpty (path))
            {
                return null;
            }

            // Returns the text from the last dot, including the dot, for example ".png" for
            // "a/b.png"; "a.b/c" yields ".b/c".
            int invIndex = path.LastIndexOf (".", StringComparison.Ordinal);
            if (invIndex < 0)
            {
                return null;
            }

            return path.Substring (invIndex);

        }

        #region BundleName Related

        public static string EnsureBundleNameSuffix(string bundleName)
        {
            return GetBundleName(bundleName);
        }

        // Editor only, when bundle contains one asset only, you can use this func.
        public static string GetAssetNameFromBundleName(string bundleName)
        {
            return GetAssetName(bundleName);
        }

        #endregion

        /// <summary>
        /// The filter returns true for paths to skip, and a skipped directory is not entered.
        /// Subfolders are scanned before the folder's own files.
        /// </summary>
        public static void ScanFolder (string folderPath, string rootFolder, Predicate<string> filter, Action<string, string, object [ ]> call, params object [ ] args)
        {
            rootFolder = rootFolder.Replace ('\\', '/');
            string [ ] dirs = System.IO.Directory.GetDirectories (folderPath);
            foreach (string dir in dirs)
            {
                if (filter.Invoke (dir))
                {
                    continue;
                }

                ScanFolder (dir, rootFolder, filter, call, args);
            }

            string [ ] paths = System.IO.Directory.GetFiles (folderPath);
            int rootLen = rootFolder.Length;
            foreach (string path in paths)
            {
                if (filter.Invoke (path))
                {
                    continue;
                }

                // The path is cut after the first occurrence of rootFolder; for example, root
                // "Assets/Res" and file "Assets/Res/a/b.png" give "/a/b.png", which is passed to
                // call with the root and args.
                string tmp = path.Replace ('\\', '/');
                int folderPathIndex = tmp.IndexOf (rootFolder, StringComparison.Ordinal);
                tmp = tmp.Substring (folderPathIndex + rootLen);

                call.Invoke (rootFolder, tmp, args);
            }
        }

        /// <summary>
        /// remove all files and subfolders of a folder
        /// </summary>
        public static void CleanFolder (string folderPath)
        {
            // A missing folder is ignored; the folder itself is kept and only its contents are
            // deleted.
            if (System.IO.Directory.Exists (folderPath))
            {
                DirectoryInfo rootInfo = new DirectoryInfo (folderPath);
                FileSystemInfo [ ] subInfos = rootInfo.GetFileSystemInfos ();
                foreach (var subInfo in subInfos)
                {
                    if (subInfo is DirectoryInfo)
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo (subInfo.FullName);
                        directoryInfo.Delete (true);
                    }
                    else
                    {
                        File.Delete (subInfo.FullName);
                    }
                }
            }
        }

        /// <summary>
        /// copy folder to destination folder
        /// </summary>
        public static void CopyFolder (string srcFolder, string dstFolder, params string[] excludeFolders)
        {
            // Destination paths are built by plain concatenation, so dstFolder needs a trailing
            // slash; recursive calls add one.
            if (!Directory.Exists (dstFolder))
            {
                Directory.CreateDirectory (dstFolder);
            }

            string [ ] paths = Directory.GetDirectories (srcFolder);
            foreach (string path in paths)
            {
                string tmp = path.Replace ('\\', '/');
                string folderName = tmp.Substring (tmp.LastIndexOf ('/') + 1);
                bool exclude = false;
                // Exclusion matches a subfolder's bare name at any depth, since the list is passed
                // down.
                foreach (string excludeFolder in excludeFolders)
                {
                    if (excludeFolder == folderName)
                    {
                        exclude = true;
                        break;
                    }
                }

                if (!exclude)
                {
                    CopyFolder (tmp + '/', dstFolder + folderName + '/', excludeFolders);
                }
            }

            string [ ] files = Directory.GetFiles (srcFolder);
            foreach (string file in files)
            {
                string tmp = file.Replace ('\\', '/');
                string fileName = tmp.Substring (tmp.LastIndexOf ('/') + 1);
                // File.Copy without overwrite throws if the destination file already exists.
                File.Copy (tmp, dstFolder + fileName);
            }
        }

    }
}
