// Stand-in for the Unity engine: members the Genesis framework and the I0 games call that the core
// stand-in files leave out (the old Animator.Stop, WWW posts with headers or a form, WWWForm).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public partial class Animator
	{
		/// <summary>The old Animator.Stop: playback halts where it is (StartPlayback or Play resumes it).</summary>
		public void Stop()
		{
			this.StopPlayback();
		}
	}

	public partial class WWW
	{
		/// <summary>A POST of postData with the given headers (Content-Type goes on the body).</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.requestUrl = url;
			try
			{
				HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, url);
				message.Content = new ByteArrayContent(postData ?? new byte[0]);
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> header in headers)
					{
						if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
							message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						else
							message.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				this.request = http.SendAsync(message, this.cancel.Token);
			}
			catch (Exception e)
			{
				this.failure = e.Message;
			}
		}

		/// <summary>A POST of the form's fields, url-encoded.</summary>
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}
	}

	/// <summary>Fields of an application/x-www-form-urlencoded post.</summary>
	public partial class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			this.fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}

		public void AddField(string fieldName, int i)
		{
			this.AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in this.fields)
				{
					if (sb.Length > 0)
						sb.Append('&');
					sb.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
