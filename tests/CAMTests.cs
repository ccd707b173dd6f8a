using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
namespace FORMS.Tests
{
	public class CAMTests
	{

		/// <summary>
		/// Polls up to 50 times, 100 ms apart (about five seconds). It returns the first frame
		/// whose pixel at (200,250), the middle of a 400 by 500 frame, has the colour, or null.
		/// </summary>
		private static Bitmap Frame(CAM cam, Color colour)
		{
			for(int i=0;i<50;i++)
			{
				Bitmap frame=(Bitmap)((PictureBox)cam.Controls[0]).Image;
				if(frame!=null && frame.GetPixel(200,250).ToArgb()==colour.ToArgb())
				{
					return frame;
				}
				Thread.Sleep(100);
			}
			return null;
		}

		private static bool Save(CAM cam, int type, string path)
		{
			int ticks=0;
			System.Windows.Forms.Timer timer=new System.Windows.Forms.Timer();
			timer.Tick+=(s,a)=>
			{
				Form dialog=Application.OpenForms[Application.OpenForms.Count-1];
				// A second tick means a form stayed open after the first answer; it is closed, and
				// ticks ends above 1, so Save returns true.
				if(ticks++>0)
				{
					dialog.Close();
					return;
				}
				if(path==null)
				{
					dialog.CancelButton.PerformClick();
					return;
				}
				// Type 1 selects the first entry of the two-item type list, 2 the second.
				dialog.Controls.OfType<ComboBox>().First(types=>types.Items.Count==2).SelectedIndex=type-1;
				dialog.ActiveControl.Text=path;
				dialog.AcceptButton.PerformClick();
			};
			timer.Start();
			cam.SAVE(null,null);
			timer.Stop();
			return ticks>1;
		}

		[Fact]
		public void StartListsTheCamerasAndSelectsTheFirst()
		{
			CAM cam=new CAM();
			Assert.Equal(5,cam.Controls.Count);
			ComboBox list=(ComboBox)cam.Controls[4];
			Assert.Equal("blue red",string.Join(" ",list.Items.Cast<object>()));
			Assert.Equal(0,list.SelectedIndex);
			string home=Environment.CurrentDirectory;
			// The temporary directory has no cameras folder, yet the form must still build its
			// five controls.
			Environment.CurrentDirectory=Path.GetTempPath();
			cam=new CAM();
			Environment.CurrentDirectory=home;
			Assert.Equal(5,cam.Controls.Count);
		}

		[Fact]
		public void LivePictureShowsTheChosenCamera()
		{
			CAM cam=new CAM();
			Assert.Equal(new Size(400,500),Frame(cam,Color.Blue).Size);
			((ComboBox)cam.Controls[4]).SelectedIndex=1;
			Assert.NotNull(Frame(cam,Color.Red));
		}

		[Fact]
		public void CaptureCopiesTheCurrentFrameToThePreview()
		{
			CAM cam=new CAM();
			cam.CAPTURE(null,null);
			Assert.Equal(new Size(400,500),((PictureBox)cam.Controls[1]).Image.Size);
		}

		[Fact]
		public void SaveWritesThePreviewAsPngOrJpegAndCancelWritesNothing()
		{
			string folder=Path.Combine(Path.GetTempPath(),Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			CAM cam=new CAM();
			Assert.False(Save(cam,1,Path.Combine(folder,"a.png")));
			Save(cam,2,Path.Combine(folder,"b.jpg"));
			Save(cam,1,null);
			Assert.Equal(2,Directory.GetFiles(folder).Length);
			((PictureBox)cam.Controls[1]).Image=null;
			Assert.True(Save(cam,1,Path.Combine(folder,"c.png")));
			Assert.Equal(ImageFormat.Png,Image.FromFile(Path.Combine(folder,"a.png")).RawFormat);
			Assert.Equal(ImageFormat.Jpeg,Image.FromFile(Path.Combine(folder,"b.jpg")).RawFormat);
		}
	}
}
