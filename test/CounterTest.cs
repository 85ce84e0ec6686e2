// The job's test: start.sh serves Counter.aspx, whose GIF must show 00012345 in the cells of src/images.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;

class CounterTest
{
	static int passed, failed;

	static bool Check(bool ok, string what)
	{
		if (ok) passed++; else { failed++; Console.WriteLine("FAIL: " + what); }
		return ok;
	}

	static int Main()
	{
		Process start = Process.Start("sh", "start.sh");
		try
		{
			//wait for the page; 502 means the FastCGI server is not listening yet
			HttpWebResponse response = null;
			for (int i = 0; i < 120; i++, Thread.Sleep(1000))
			{
				try { response = (HttpWebResponse)WebRequest.Create("http://127.0.0.1:8080/Counter.aspx").GetResponse(); break; }
				catch (WebException e) { response = (HttpWebResponse)e.Response; if (response != null && response.StatusCode != HttpStatusCode.BadGateway) break; }
			}
			Check(response.StatusCode == HttpStatusCode.OK, "status " + response.StatusCode);
			Check(response.ContentType == "image/gif", "Content-Type " + response.ContentType);
			Bitmap gif = new Bitmap(response.GetResponseStream());
			if (Check(gif.Width == 128 && gif.Height == 18, "size " + gif.Size))
				for (int i = 0; i < 8; i++)
				{
					Bitmap cell = new Bitmap("src/images/" + "00012345"[i] + ".gif");
					bool same = true;
					for (int x = 0; x < 16; x++)
						for (int y = 0; y < 18; y++)
							same &= gif.GetPixel(16 * i + x, y) == cell.GetPixel(x, y);
					Check(same, "cell " + i);
				}
		}
		catch (Exception e) { Check(false, e.ToString()); }
		finally
		{
			//nginx ends on TERM, then start.sh stops the FastCGI server
			if (File.Exists("logs/nginx.pid")) Process.Start("kill", File.ReadAllText("logs/nginx.pid").Trim()).WaitForExit();
			start.WaitForExit();
		}
		Console.WriteLine("{0} passed, {1} failed", passed, failed);
		return failed == 0 ? 0 : 1;
	}
}
