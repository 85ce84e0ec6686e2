using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PageCounterCS
{
	/// <summary>
	/// Page counter that renders the hit count as an image
	/// </summary>
	public class Counter : System.Web.UI.Page 
	{
		
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Only hooks Page_Load to the Load event.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>Provides the output, a GIF image</summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//get the values
			int count = 12345;
			// The image is 16 * digits pixels wide, so 8 gives 128x18 and 12345 pads to 00012345.
			// PadLeft never shortens, so a count with more than digits characters draws past the
			// right edge and is cut off.
			int digits = 8;

			//now get the png image
			Bitmap bmpImage = CreateImage(count, digits);

			//and output it in a format the browsers will undertsand
			bmpImage.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
			bmpImage.Dispose();
		}

		/// <summary>Creates the image displaing hit counter</summary>
		private Bitmap CreateImage(int count, int digits)
		{
			//the target length of the image e.g. (123456).PadLeft(8), will give
			//us 00123456
			string strImage = Convert.ToString(count).PadLeft(digits, '0');

			//create the target image - that is, the size of a single digit
			//times how many digits we anticipate
			Bitmap bmpImage = new Bitmap(16 * digits,18);

			//now go through each character (digit) in the string that we just
			//padded ok, create that image
			for( int i = 0; i <= strImage.Length - 1; i++)
			{
				//find where we stored the digits
				string fileName = System.IO.Path.Combine(
					Server.MapPath(null), String.Format(@"images/{0}.gif", strImage[i])	);

				//create an image from the file
				Bitmap bmpDigitImage = new Bitmap(fileName);

				//and also create a Graphics thing so we can draw it
				Graphics grImage = Graphics.FromImage( bmpImage );

				//finally draw a digit at the appropriate location
				grImage.DrawImage(bmpDigitImage, 16 * i, 0);

				//release both, or each request leaks native handles
				grImage.Dispose();
				bmpDigitImage.Dispose();
			}

			// Each character fills a 16x18 cell at x = 16 * i and is read from
			// images/<character>.gif, so a negative count also needs an image for '-'.
			return bmpImage;
		}

	}
}
