using CWSystem2;
using GarleLia;

namespace Premises2009
{
	/// <summary>Processor for generating new style data items</summary>
	public class DataSystem
	{
        /// <summary>Top image collection of this system</summary>
        public ImageDataCollection ImageCollection;

        /// <summary>Default constructor</summary>
        /// <param name="ImageCollection">collection to copy over</param>
        public DataSystem(ImageDataCollection ImageCollection)
		{
            this.ImageCollection=ImageCollection;
		}

        /// <summary>Create new image data collection</summary>
        public CWTabDropTreeDataCollection CreateImageCollection(CWTabDropTreeDataCollection parent)
        {
            return new ImageDataCollection();
        }
        /// <summary>Create new image data</summary>
        public CWTabDropTreeData CreateImageData()
        {
            ImageData newitem;
            
            // walk the collection to see if the image is already known 
            for (int n = 0; n < this.ImageCollection.Count; n++)
            {
                newitem = this.ImageCollection[n];
                if (newitem.ID <= 0)
                    return newitem;
            }

            // create new item

            newitem = new ImageData();
            this.ImageCollection.Add(newitem);

            return newitem;
        }
	}
}
