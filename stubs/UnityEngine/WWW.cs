// Stands in for UnityEngine.WWW: a real HTTP GET on a background thread, given up after 5 s.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine
{
	public sealed class WWW
	{
		const int Timeout = 5000;
		readonly object sync = new object();
		readonly DateTime started = DateTime.UtcNow;
		bool finished;
		byte[] data = new byte[0];
		string err;

		public WWW(string url)
		{
			Thread t = new Thread(delegate()
			{
				byte[] d = null;
				string e = null;
				try
				{
					WebRequest req = WebRequest.Create(url);
					req.Timeout = Timeout;
					using (WebResponse resp = req.GetResponse())
					using (Stream s = resp.GetResponseStream())
					using (MemoryStream ms = new MemoryStream())
					{
						s.CopyTo(ms);
						d = ms.ToArray();
					}
				}
				catch (Exception ex) { e = ex.Message; }
				Finish(d, e);
			});
			t.IsBackground = true;
			t.Start();
		}

		void Finish(byte[] d, string e)
		{
			lock (sync)
			{
				if (finished) return;
				if (d != null) data = d;
				err = e;
				finished = true;
			}
		}

		internal bool isDone
		{
			get
			{
				// Unity's WWW has no such limit. Here, a request still open six seconds after it
				// was created ends with a timeout error.
				if ((DateTime.UtcNow - started).TotalMilliseconds > Timeout + 1000) Finish(null, "Request timeout");
				lock (sync) return finished;
			}
		}

		public byte[] bytes { get { lock (sync) return data; } }
		public string error { get { lock (sync) return err; } }
	}
}
