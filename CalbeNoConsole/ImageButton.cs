/*
 * Provides a button that shows one of three images chosen from the mouse state. Pressed wins over
 * hover and hover over normal, and a missing hover or pressed image falls back to the normal one.
 * Outside design mode the constructor makes the button flat, borderless and text-free, and tracks
 * mouse enter, leave, down and up in two flags. Every flag change or image assignment recomputes
 * the shown Image through UpdateImage.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace CalbeNoConsole
{
    /// <summary>
    /// A button that displays images.
    /// </summary>
    public class ImageButton : Button
    {
        #region Data members

        /// <summary>
        /// Captured once at construction. When set, no mouse handlers are attached and Image is
        /// never changed.
        /// </summary>
        private bool isDesigning;
        private bool mouseOver;
        private bool mousePressed;
        private Image normalImage;
        private Image hoverImage;
        private Image pressedImage;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public ImageButton()
        {
            this.isDesigning = (LicenseManager.UsageMode == LicenseUsageMode.Designtime);

            if (! this.isDesigning)
            {
                this.Text = "";
                this.FlatStyle = FlatStyle.Flat;
                this.FlatAppearance.BorderSize = 0;
                // Hover and press colours copy the back colour as it is at construction, so the
                // flat button shows no highlight of its own. A later BackColor change is not
                // followed.
                this.FlatAppearance.MouseOverBackColor = this.BackColor;
                this.FlatAppearance.MouseDownBackColor = this.BackColor;

                this.MouseEnter += new EventHandler(ImageButton_MouseEnter);
                this.MouseLeave += new EventHandler(ImageButton_MouseLeave);
                this.MouseDown += new MouseEventHandler(ImageButton_MouseDown);
                this.MouseUp += new MouseEventHandler(ImageButton_MouseUp);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the normal image.
        /// </summary>
        [DefaultValue(null)]
        public Image NormalImage
        {
            get { return this.normalImage; }
            set { this.normalImage = value; UpdateImage(); }
        }

        /// <summary>
        /// Gets or sets the hover image.
        /// </summary>
        [DefaultValue(null)]
        public Image HoverImage
        {
            get { return this.hoverImage; }
            set { this.hoverImage = value; UpdateImage(); }
        }

        /// <summary>
        /// Gets or sets the pressed image.
        /// </summary>
        [DefaultValue(null)]
        public Image PressedImage
        {
            get { return this.pressedImage; }
            set { this.pressedImage = value; UpdateImage(); }
        }

        #endregion

        #region Private methods

        private void UpdateImage()
        {
            if (! this.isDesigning)
            {
                // Example: with pressedImage null and the mouse held down, the null result is
                // replaced by normalImage; the same holds for a hover with no hover image.
                Image image = mousePressed ? pressedImage : mouseOver ? hoverImage : normalImage;
                if (image == null)
                    image = normalImage;
                this.Image = image;
            }
        }

        #endregion

        #region Event handlers

        private void ImageButton_MouseEnter(object sender, EventArgs e)
        {
            this.mouseOver = true;
            UpdateImage();
        }

        private void ImageButton_MouseLeave(object sender, EventArgs e)
        {
            this.mouseOver = false;
            UpdateImage();
        }

        private void ImageButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.mousePressed = true;
            UpdateImage();
        }

        private void ImageButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.mousePressed = false;
            UpdateImage();
        }
        #endregion
    }
}
