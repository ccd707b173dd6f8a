/*
 * A fixed-size Windows Forms camera window: the constructor lists the cameras TouchlessMgr reports
 * in a combo box and selects the first, which runs CAMERA. CAMERA makes that camera current at
 * 400x500 and subscribes FRAME, which shows each captured frame live in pics. CAPTURE copies the
 * current frame into pre, and SAVE writes pre's image to a chosen file. Errors are silently
 * swallowed everywhere except SAVE, which shows the message.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using TouchlessLib;
namespace FORMS
{
	public class CAM:Form
	{

		private TouchlessMgr mg=new TouchlessMgr();

		private ComboBox cb=new ComboBox();
		
		private PictureBox pics=new PictureBox();

		private PictureBox pre=new PictureBox();

		public CAM()
		{
			try
			{
				this.Text="SpecMedia(Camera)";
				if(System.IO.File.Exists("app.ico"))
				{
					Bitmap bitmap=new Bitmap(Image.FromFile("app.ico"));
					this.Icon=Icon.FromHandle(bitmap.GetHicon());
				}
				Size size=new Size();
				size.Height=600;
				size.Width=1100;
				// Equal maximum and minimum sizes keep the window from being resized.
				this.MaximumSize=size;
				this.MinimumSize=size;
				pics.Location=new Point(155,0);
				pics.Width=390;
				pics.Height=470;
				pre.Location=new Point(600,0);
				pre.Width=400;
				pre.Height=470;
				if(System.IO.File.Exists("pre.jpg"))
				{
					pre.Image=Image.FromFile("pre.jpg");
				}
				Button capture=new Button();
				capture.Location=new Point(10,500);
				capture.Height=20;
				capture.Text="CAPTURE";
				capture.Width=100;
				capture.Click+=new EventHandler(CAPTURE);
				Button save=new Button();
				save.Location=new Point(850,500);
				save.Height=20;
				save.Text="SAVE";
				save.Width=100;
				save.Click+=new EventHandler(SAVE);
				cb.Location=new Point(0,0);
				cb.Width=150;
				cb.Height=100;
				foreach(Camera c in mg.Cameras)
				{
					cb.Items.Add(c);
				}
				// This must be attached before the SelectedIndex assignment below, so that the
				// initial selection runs CAMERA.
				cb.SelectedIndexChanged+=new EventHandler(CAMERA);
				this.Controls.Add(pics);
				this.Controls.Add(pre);
				this.Controls.Add(capture);
				this.Controls.Add(save);
				this.Controls.Add(cb);
				try
				{
					// With no cameras listed this throws and the empty catch absorbs it, leaving
					// no current camera; CAPTURE then fails silently.
					cb.SelectedIndex=0;
				}
				catch (Exception)
				{
				}
			}
			catch (Exception)
			{
			}
		}

		public void CAMERA(object s, EventArgs a)
		{
			try
			{
				mg.CurrentCamera=(Camera)cb.SelectedItem;
				mg.CurrentCamera.CaptureWidth=400;
				mg.CurrentCamera.CaptureHeight=500;
				// The handler is added on every selection, so choosing the same camera again
				// attaches FRAME a second time.
				mg.CurrentCamera.OnImageCaptured+=new EventHandler<CameraEventArgs>(FRAME);
			}
			catch(Exception)
			{
			}
		}

		public void FRAME(object s, CameraEventArgs a)
		{
			try
			{
				pics.Image=mg.CurrentCamera.GetCurrentImage(); 
			}
			catch(Exception)
			{
			}
		}

		public void CAPTURE(object s, EventArgs a)
		{
			try
			{
				pre.Image=mg.CurrentCamera.GetCurrentImage(); 
			}
			catch(Exception)
			{
			}
		}

		public void SAVE(object s, EventArgs a)
		{
			try
			{
				SaveFileDialog as_save=new SaveFileDialog();
				as_save.Filter="Png Format |*.png; | Jpg Format |*.jpg;";
				as_save.ShowDialog();
				// Cancelling the dialog leaves FileName empty, so nothing is written.
				if(as_save.FileName !="")
				{
					System.IO.Stream fs=as_save.OpenFile();
					// FilterIndex is 1-based, so 1 is the first filter entry (PNG); any other
					// index saves as JPEG.
					if(as_save.FilterIndex==1)
					{
						pre.Image.Save(fs, ImageFormat.Png);
					}
					else
					{
						pre.Image.Save(fs, ImageFormat.Jpeg);
					}
					fs.Close();
				}
			}
			catch(Exception e)
			{
				// A null pre.Image (nothing captured and no pre.jpg) makes Save throw, and the
				// message is shown here.
				MessageBox.Show(e.Message);
			}
		}


		[STAThread]
		public static void Main(string[] args)
		{
			try
			{
				Application.Run(new CAM());	
			}
			catch(Exception)
			{
			}
		}
	}
} 
