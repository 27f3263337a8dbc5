using System;
using System.Drawing;
using System.Windows.Forms;
using SYLAVIO.Apps.AppBase;

namespace SYLAVIO
{
    /// <summary>
    /// The main window: one tile for each registered application; a tap opens it.
    /// </summary>
    public class MainWindow : Form
    {
        private readonly FlowLayoutPanel tiles = new FlowLayoutPanel();

        public MainWindow()
        {
            Text = "SYLAVIO";
            ClientSize = new Size(640, 480);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            tiles.Dock = DockStyle.Fill;
            tiles.AutoScroll = true;
            Controls.Add(tiles);

            foreach (IApplication app in Applications.Apps)
            {
                Button tile = new Button();
                tile.Size = new Size(150, 110);
                tile.Image = app.AppImage;
                tile.TextImageRelation = TextImageRelation.ImageAboveText;
                tile.Tag = app;
                tile.Click += Tile_Click;
                tiles.Controls.Add(tile);
            }
            Activated += (s, e) => RefreshTiles();
            RefreshTiles();
        }

        /// <summary>
        /// An application may be disabled by the state of the device, and its name follows the language,
        /// so both are read each time the window comes back or the display is sent home.
        /// </summary>
        internal void RefreshTiles()
        {
            foreach (Control tile in tiles.Controls)
            {
                tile.Enabled = ((IApplication)tile.Tag).Enable;
                tile.Text = ((IApplication)tile.Tag).AppName;
            }
        }

        private void Tile_Click(object sender, EventArgs e)
        {
            ((IApplication)((Control)sender).Tag).Open();
            RefreshTiles();
        }
    }
}
