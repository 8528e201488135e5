using System;
using System.Linq;
using Turnierverwaltung.BaseClasses;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Imaging;

namespace Turnierverwaltung.ViewModels
{/// <summary>
 /// ViewModel for the settings view.
 /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        ImageSource _baseImage;
        ImageSource _overlayImage;
        /// <summary>
        /// Gets or sets the base image.
        /// </summary>
        public ImageSource BaseImage
        {
            get { return _baseImage; }
            set
            {
                _baseImage = value;
                OnPropertyChanged(nameof(BaseImage));
            }
        }
        /// <summary>
        /// Gets or sets the overlay image.
        /// </summary>
        public ImageSource OverlayImage
        {
            get { return _overlayImage; }
            set
            {
                _overlayImage = value;
                OnPropertyChanged(nameof(OverlayImage));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsViewModel"/> class.
        /// </summary>
        public SettingsViewModel()
        {
        }
        /// <summary>
        /// Handles the image drop event.
        /// </summary>
        /// <param name="filePath">The file path of the dropped image.</param>
        public void HandleImageDrop(string filePath)
        {
            // Assuming filePath contains the path to the image file
            if (File.Exists(filePath))
            {
                // Read the image file into a byte array
                try
                {
                    byte[] imageBytes = File.ReadAllBytes(filePath);
                }
                catch (Exception ex)
                {
                    // Read errors, such as a locked or inaccessible file, are shown to the user
                    // instead of propagating.
                    System.Windows.MessageBox.Show("Error loading image: " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Loads an image from the specified path.
        /// </summary>
        /// <param name="path">The path of the image.</param>
        /// <returns>The loaded image source.</returns>
        private ImageSource LoadImage(string path)
        {
            // Load an image from the specified path
            var image = new BitmapImage();
            // Properties set between BeginInit and EndInit take effect together when EndInit is
            // called.
            image.BeginInit();
            // GetFullPath turns a relative path into an absolute one, which the Uri constructor
            // needs.
            image.UriSource = new Uri(Path.GetFullPath(path));
            // OnLoad reads the whole file during EndInit, so the file is not kept open afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze(); // Freeze the image to make it thread-safe
            return image;
        }
    }
}
