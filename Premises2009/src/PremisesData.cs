/*
 * Keeps a premises record's icon and its ImageID in step. Both SetImage overloads fall back to a
 * newly created image record when none is found or given, so after either call IconImage is set
 * and ImageID matches it.
 */
using System.Windows.Forms;
using GarleLia;
using CWSystem2;

namespace Premises2009
{
	public class PremisesData : CWTabDropTreeData
	{
	
		public ImageData IconImage;


		public void SetImage(int ImageID)
		{
			IconImage = MainForm.DataSystem.Images.Find(ImageID);
			if (IconImage == null)
				IconImage = MainForm.DataSystem.CreateImageData();
			
			this.ImageID = IconImage.ID;
		
		}

		public void SetImage(ImageData IconImage)
		{
			this.IconImage = IconImage;
			if (this.IconImage == null)
				this.IconImage = MainForm.DataSystem.CreateImageData();

			this.ImageID = this.IconImage.ID;
		}

	}
}
