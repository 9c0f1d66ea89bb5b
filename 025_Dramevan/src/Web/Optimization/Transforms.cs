/*
 * Two bundle transforms set the response's content type. The CSS transform also rewrites each
 * url() that names a png, gif or jpeg image, when the image is found beside a bundled file, into
 * an inline base64 data URI.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Web.Optimization;

namespace Dramevan.Web.Optimization
{
    /// <summary>The script bundle, served as JavaScript.</summary>
    public class JavaScriptTransform : IBundleTransform
    {
        public void Process(BundleResponse bundle) => bundle.ContentType = "text/javascript";
    }

    /// <summary>The style bundle, served as CSS with its small images (up to 32 KB) embedded as data URIs.</summary>
    public class CssImageEmbedTransform : IBundleTransform
    {
        private const int MaxEmbeddedSize = 32 * 1024;
        private static readonly Regex Url = new Regex(@"url\(\s*['""]?(?<path>[^'""\)]+\.(?<ext>png|gif|jpe?g))['""]?\s*\)", RegexOptions.IgnoreCase);

        public void Process(BundleResponse bundle)
        {
            bundle.ContentType = "text/css";
            var folders = bundle.Files.Select(Path.GetDirectoryName).Distinct().ToList();
            bundle.Content = Url.Replace(bundle.Content, match =>
            {
                var path = match.Groups["path"].Value.Replace('/', Path.DirectorySeparatorChar);
                // The image path is tried against the folders of the bundle's files in the order
                // the files come. The first file that exists wins, even if it sits beside a
                // different stylesheet from the one that named it.
                var file = folders.Select(folder => Path.Combine(folder, path)).FirstOrDefault(File.Exists);
                // An image that is not found, or is over 32 KB, keeps its url() text unchanged.
                if (file == null || new FileInfo(file).Length > MaxEmbeddedSize) return match.Value;
                // A ".JPG" match gives "jpg", which is lowercased and mapped to the MIME subtype
                // jpeg. "jpeg" is left as it is, since it does not contain "jpg".
                var type = match.Groups["ext"].Value.ToLowerInvariant().Replace("jpg", "jpeg");
                return "url(data:image/" + type + ";base64," + Convert.ToBase64String(File.ReadAllBytes(file)) + ")";
            });
        }
    }
}
