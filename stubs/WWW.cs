// Stand-in for the engine's WWW download: http and https through HttpClient, file:// URLs and
// plain paths from disk. The setting WWW_REDIRECT=FROM=TO rewrites an address that starts with
// FROM to start with TO instead, so a fixed address on a host that does not exist here can be
// pointed at this machine (README: the logo at stubs/tronLogoUI.png).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> fetch;

		public WWW(string url)
		{
			string redirect = Environment.GetEnvironmentVariable("WWW_REDIRECT");
			int split = redirect == null ? -1 : redirect.IndexOf('=');
			if (split > 0 && url.StartsWith(redirect.Substring(0, split)))
				url = redirect.Substring(split + 1) + url.Substring(split);
			if (url.StartsWith("http://") || url.StartsWith("https://"))
				fetch = client.GetByteArrayAsync(url);
			else
				fetch = Task.Run(() => File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url));
		}

		/// <summary>Waits up to that many seconds; true once the fetch is done.</summary>
		internal bool Wait(float seconds)
		{
			try { fetch.Wait(TimeSpan.FromSeconds(seconds)); } catch (AggregateException) { }
			return fetch.IsCompleted;
		}

		/// <summary>Null on success, else why the fetch failed.</summary>
		public string error { get { return fetch.IsFaulted ? fetch.Exception.InnerException.Message : null; } }
		public string data { get { return Encoding.UTF8.GetString(fetch.Result); } }

		/// <summary>Sizes the texture to the downloaded PNG (its header's width and height).</summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
			byte[] png = fetch.Result;
			texture.width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
			texture.height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
		}
	}
}
