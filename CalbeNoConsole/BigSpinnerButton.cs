/*
 * Makes an auto-repeating arrow button. Pressing the mouse raises Tick at once, again after 250
 * ms, then every 100 ms until the mouse is released. Direction picks the down or up image set from
 * the resources and hands it to the ImageButton base, which shows the normal, hover or pressed
 * image. A single Windows Forms timer is held in a field: each press disposes any timer still held
 * before starting a new one, and release disposes it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using CalbeNoConsole.Properties;

namespace CalbeNoConsole
{
    /// <summary>
    /// Big spinner button.
    /// </summary>
    internal class BigSpinnerButton : ImageButton
    {
        #region Constants

        // Duration for the second timer tick
        private const int SecondTickDelay = 250;        // ms

        // Duration for the repeat ticks
        private const int RepeatTickDelay = 100;        // ms

        #endregion

        #region Data members

        /// <summary>
        /// Captured once at construction; while true, UpdateImages leaves the images unset.
        /// </summary>
        private bool isDesigning;
        /// <summary>
        /// True selects the down images, false the up images.
        /// </summary>
        private bool direction;
        /// <summary>
        /// Non-null only between a press and the matching release.
        /// </summary>
        private Timer timer;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public BigSpinnerButton()
        {
            this.isDesigning = (LicenseManager.UsageMode == LicenseUsageMode.Designtime);

            // In design mode the base constructor attaches no handlers. Otherwise its handlers
            // were attached first, so the displayed image updates before these run.
            this.MouseDown += new MouseEventHandler(BigSpinnerButton_MouseDown);
            this.MouseUp += new MouseEventHandler(BigSpinnerButton_MouseUp);
        }

        protected override void InitLayout()
        {
            if (!isDesigning)
                UpdateImages();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// True if pointing down, false if pointing up.
        /// </summary>
        [DefaultValue(false)]
        public bool Direction
        {
            get { return this.direction; }
            // The images are reapplied on every set, even when the value is unchanged.
            set { this.direction = value; UpdateImages(); }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised when the timer ticks.
        /// </summary>
        public event EventHandler Tick;

        /// <summary>
        /// Raises the <see cref="Tick"/> event.
        /// </summary>
        private void OnTick()
        {
            if (Tick != null)
                Tick(this, EventArgs.Empty);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Updates the normal, hover and pressed images.
        /// </summary>
        private void UpdateImages()
        {
            if (!isDesigning)
            {
                if (this.direction)
                {
                    this.NormalImage = Resources.DownButton_Normal;
                    this.HoverImage = Resources.DownButton_Hover;
                    this.PressedImage = Resources.DownButton_Pressed;
                }
                else
                {
                    this.NormalImage = Resources.UpButton_Normal;
                    this.HoverImage = Resources.UpButton_Hover;
                    this.PressedImage = Resources.UpButton_Pressed;
                }
            }
        }

        private void BigSpinnerButton_MouseDown(object sender, MouseEventArgs e)
        {
            // A timer still held here is disposed, so only one timer ever raises ticks.
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }

            this.timer = new Timer();
            // Only the first wait is 250 ms; timer_Tick shortens the interval to 100 ms.
            this.timer.Interval = SecondTickDelay;
            this.timer.Tick += new EventHandler(timer_Tick);
            this.timer.Enabled = true;
            
            // Because Tick is raised here, a click released within 250 ms gives exactly one step.
            OnTick();
        }

        private void BigSpinnerButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (this.timer != null)
                this.timer.Interval = RepeatTickDelay;

            OnTick();
        }
        #endregion
    }
}
