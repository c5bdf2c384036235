/*
 * Holds one shared image list loaded from resources and picks the image that matches the kind of a
 * storage resource. GetInstance creates the component on the first call and returns the same
 * object afterwards. GetImageIndex maps a storage to an enum value that doubles as the image
 * position used by GetStorageImage.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Archiving;
using Nodes;

namespace NormeNia
{
    [
        ToolboxItem(false)
    ]
    public class FileStorageResources : Component
    {
        #region Constants
#pragma warning disable 1591 // hush "Missing XML comment for publicly visible type or member" warning.
        /// <summary>
        /// Each value is a position in imageList and must match the index given to SetKeyName in
        /// InitializeComponent.
        /// </summary>
        public enum StorageTypeImageListIndex
        {
            NoImage = 0,
            FixedDrive = 1,
            RemovableDrive = 2,
            NetworkDrive = 3,
            RemovableDisk = 4,
            MappedDrive = 5
        }
#pragma warning restore 1591
        #endregion

        #region Fields
        private IContainer components;
        private ImageList imageList;
        /// <summary>
        /// The single shared instance, created by GetInstance on the first call.
        /// </summary>
        private static FileStorageResources _Instance;
        #endregion

        #region Constructors
        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        private FileStorageResources()
            : base()
        {
            InitializeComponent();
        }

        #region Singleton
        internal static FileStorageResources GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = new FileStorageResources();
            }
            return _Instance;
        }
        #endregion
        #endregion

        #region Methods
        #region GDI Image from Image List
        /// <summary>
        /// Type tests run in order; a DriveResource is split by IsRemovable, and null or any other
        /// type yields NoImage, index 0.
        /// </summary>
        internal StorageTypeImageListIndex GetImageIndex(MountTarget storage)
        {
            StorageTypeImageListIndex returnValue = StorageTypeImageListIndex.NoImage;

            if (storage != null)
            {
                if (storage is DriveResource)
                {
                    if ((storage as DriveResource).IsRemovable)
                    {
                        returnValue = StorageTypeImageListIndex.RemovableDrive;
                    }
                    else
                    {
                        returnValue = StorageTypeImageListIndex.FixedDrive;
                    }
                }
                else if (storage is NetworkShare)
                {
                    returnValue = StorageTypeImageListIndex.NetworkDrive;
                }
                else if (storage is MappedDrive)
                {
                    returnValue = StorageTypeImageListIndex.MappedDrive;
                }
                else if (storage is RemovableDisk)
                {
                    returnValue = StorageTypeImageListIndex.RemovableDisk;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Casts the enum to int to index the image list: a NetworkShare gives index 3, a removable
        /// DriveResource index 2.
        /// </summary>
        internal Image GetStorageImage(MountTarget storage)
        {
            StorageTypeImageListIndex imageListIndex = GetImageIndex(storage);
            return imageList.Images[(int)imageListIndex];
        }
        #endregion
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileStorageResources));
            this.imageList = new ImageList(this.components);

            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject(Messages.res_FileStorageResources_imageList_ImageStream)));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, Messages.key_FileStorageResources_NoImage);
            this.imageList.Images.SetKeyName(1, Messages.key_FileStorageResources_FixedDrive);
            this.imageList.Images.SetKeyName(2, Messages.key_FileStorageResources_RemovableDrive);
            this.imageList.Images.SetKeyName(3, Messages.key_FileStorageResources_NetworkDrive);
            this.imageList.Images.SetKeyName(4, Messages.key_FileStorageResources_RemovableDisk);
            this.imageList.Images.SetKeyName(5, Messages.key_FileStorageResources_MappedDrive);
        }
        #endregion
    }
}
