/*
 * Tests of the shared WinForms controls. The message box tests call the blocking
 * `RENBELIXMessageBox.Show`. One lets the call come back on its own; the other presses a button
 * from a WinForms timer that fires inside the box's message loop. The gradient panel tests paint
 * the panel into a bitmap and check single pixels, the clipping region, or the selection event
 * raised through a subclass that exposes `OnMouseDown`.
 */
using System.Drawing;
using System.Windows.Forms;
using Renvenor.BRAVEBEX.Common.GUI;
using Xunit;

namespace DLS.Tests
{
    /// <summary>
    /// The shared controls: the message box that answers by itself, and the gradient panel.
    /// </summary>
    public class CommonGuiTests
    {
        [Fact]
        public void MessageBoxAnswersWithItsPresetResultAfterTheTimeout()
        {
            // No button is pressed here, so the call is expected to come back with the preset Yes.
            DialogResult result = RENBELIXMessageBox.Show("Delete?", "Test", MessageBoxButtons.YesNo, 300, DialogResult.Yes, null);

            Assert.Equal(DialogResult.Yes, result);
        }

        [Theory]
        [InlineData("no", DialogResult.No)]
        [InlineData("yes", DialogResult.Yes)]
        public void MessageBoxButtonsAnswerWithTheirOwnResult(string button, DialogResult expected)
        {
            // A Windows Forms timer ticks on this thread's message loop, so its handler runs while
            // `Show` below is still blocking.
            using (Timer press = new Timer())
            {
                // The box may not be open at the first tick, so the handler searches the open
                // forms on every tick until it finds one.
                press.Interval = 200;
                press.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is RENBELIXMessageBox)
                        {
                            // Stopped before the click so that no later tick searches or presses
                            // again.
                            press.Stop();
                            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
                            return;
                        }
                    }
                };
                press.Start();

                // The preset result Cancel differs from both expected answers, so only the button
                // press can make the test pass.
                Assert.Equal(expected, RENBELIXMessageBox.Show("Delete?", "Test", MessageBoxButtons.YesNo, 10000, DialogResult.Cancel, null));
            }
        }

        [Fact]
        public void GradientPanelPaintsFromStartToEndColor()
        {
            using (RENBELIXGradientPanel panel = new RENBELIXGradientPanel())
            using (Bitmap bitmap = new Bitmap(50, 100))
            {
                panel.Size = new Size(50, 100);
                panel.StartColor = Color.Red;
                panel.EndColor = Color.Blue;
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 50, 100));

                // Rows 1 and 98 sit just inside the top and bottom edges, so the gradient is
                // checked along its vertical run.
                Color top = bitmap.GetPixel(25, 1);
                Color bottom = bitmap.GetPixel(25, 98);
                // The loose limits allow for blending near the ends; the message shows the colour
                // actually found.
                Assert.True(top.R > 200 && top.B < 50, "top " + top);
                Assert.True(bottom.B > 200 && bottom.R < 50, "bottom " + bottom);
            }
        }

        [Fact]
        public void RoundedPanelClipsItsCornersAtItsFirstSizeAndDefaultRadius()
        {
            // The bitmap is made before any size is set, so it takes the panel's first size, and
            // no radius is given either.
            using (RENBELIXGradientPanel panel = new RENBELIXGradientPanel())
            using (Bitmap bitmap = new Bitmap(panel.Width, panel.Height))
            {
                panel.StartColor = Color.Red;
                panel.EndColor = Color.Blue;
                panel.RoundCorners = RoundCorners.all;
                panel.Rounded = true;
                panel.DrawToBitmap(bitmap, new Rectangle(Point.Empty, panel.Size));

                // (1,1) lies in the rounded-off top-left corner and (5,5) just inside it; `Region`
                // is read after drawing, so drawing is expected to have set it.
                Assert.False(panel.Region.IsVisible(1, 1));
                Assert.True(panel.Region.IsVisible(5, 5));
            }
        }

        [Fact]
        public void BordersAreDrawnOnTheEdgesOfAPanelAwayFromItsParentsOrigin()
        {
            using (RENBELIXGradientPanel panel = new RENBELIXGradientPanel())
            using (Bitmap bitmap = new Bitmap(60, 40))
            {
                // The panel sits at (100,50), so a border drawn at its parent's coordinates would
                // fall outside this 60×40 bitmap.
                panel.SetBounds(100, 50, 60, 40);
                panel.StartColor = Color.Red;
                panel.EndColor = Color.Blue;
                panel.Borders = GradPanelBorders.all;
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 60, 40));

                // (59,20) is the rightmost column at mid height, expected to be exactly Gray.
                Assert.Equal(Color.Gray.ToArgb(), bitmap.GetPixel(59, 20).ToArgb());
            }
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void GradientPanelRaisesSelectedWhenPressedAsAButton(bool isButton, int raised)
        {
            using (PressablePanel panel = new PressablePanel())
            {
                int count = 0;
                panel.IsButton = isButton;
                panel.PanelSelectedEvent += sender => count++;

                panel.Press();

                Assert.Equal(raised, count);
            }
        }

        /// <summary>
        /// Exposes the protected `OnMouseDown` so that a press can be made without a window or a
        /// mouse.
        /// </summary>
        class PressablePanel : RENBELIXGradientPanel
        {
            public void Press()
            {
                // Left button, one click, at (5,5) inside the panel, with no wheel movement.
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            }
        }
    }
}
