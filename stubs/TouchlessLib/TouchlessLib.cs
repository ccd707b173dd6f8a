// Stand-in for the TouchlessLib webcam library, written from the calls of CAM.cs.
// Each image file in the folder "cameras" of the working directory is one camera, named by its
// file name; the current camera captures about ten frames a second, each read from its file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
namespace TouchlessLib
{
	public class CameraEventArgs:EventArgs
	{
	}

	public class Camera
	{

		private string file;

		private Timer timer;

		public int CaptureWidth;

		public int CaptureHeight;

		public event EventHandler<CameraEventArgs> OnImageCaptured;

		public Camera(string file)
		{
			this.file=file;
		}

		internal void Run(bool on)
		{
			if(timer!=null)
			{
				timer.Dispose();
				timer=null;
			}
			if(on)
			{
				timer=new Timer(state=>OnImageCaptured?.Invoke(this,new CameraEventArgs()),null,100,100);
			}
		}

		public Bitmap GetCurrentImage()
		{
			using(Image image=Image.FromFile(file))
			{
				return new Bitmap(image,CaptureWidth,CaptureHeight);
			}
		}

		public override string ToString()
		{
			return Path.GetFileNameWithoutExtension(file);
		}
	}

	public class TouchlessMgr
	{

		private Camera current;

		public List<Camera> Cameras=new List<Camera>();

		public TouchlessMgr()
		{
			string[] files=Directory.Exists("cameras") ? Directory.GetFiles("cameras") : new string[0];
			Array.Sort(files);
			foreach(string file in files)
			{
				try
				{
					Image.FromFile(file).Dispose();
					Cameras.Add(new Camera(file));
				}
				catch(Exception)
				{
				}
			}
		}

		public Camera CurrentCamera
		{
			get
			{
				return current;
			}
			set
			{
				if(current!=null)
				{
					current.Run(false);
				}
				current=value;
				current.Run(true);
			}
		}
	}
}
