/*
 * Paints a Panel with its own background: a linear gradient between two colors at a set angle,
 * optionally filled through a path with rounded corners that also becomes the control's Region, an
 * optional translucent white band over the top part, and gray lines on chosen sides. StartColor,
 * EndColor and Highlight call updateHighlights, which keeps a brighter and a dimmer copy of both
 * colors. The mouse handlers set mouseState, and OnPaint picks the plain, brighter or dimmer pair
 * from it when Highlight is on. With IsButton set, a mouse press marks the panel as down and
 * raises PanelSelectedEvent. The Resize handler keeps baseRect, which the rounded path is built
 * from, and the constructor runs it once; each property setter calls Invalidate so the next paint
 * shows the change.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Renvenor.BRAVEBEX.Common.GUI
{
    public class RENBELIXGradientPanel : Panel
    {
        #region Events
        /// <summary>
        /// Raised by FirePanelSelectedEvent with this panel as its argument, which only a mouse
        /// press while IsButton is set reaches; any mouse button counts.
        /// </summary>
        public event PanelSelectedDelegate PanelSelectedEvent;
        #endregion

        #region Data
        private Color startColor = Color.LightSteelBlue;
        private Color endColor = Color.White;
        /// <summary>
        /// The H pair is startColor and endColor brightened by brightness, and the L pair the same
        /// colors dimmed by dimness; updateHighlights rewrites all four together, so none of them
        /// should be set on its own.
        /// </summary>
        private Color startColorH = Color.LightSteelBlue;
        private Color endColorH = Color.White;
        private Color startColorL = Color.LightSteelBlue;
        private Color endColorL = Color.White;
        private Container components = null;
        /// <summary>
        /// Gradient direction in degrees, handed to LinearGradientBrush; 90 runs from the start
        /// color at the top to the end color at the bottom.
        /// </summary>
        private int gradAngle = 90;
        /// <summary>
        /// Per-channel amounts subtracted for the pressed colors and added for the hover colors; no
        /// setter changes them, so both stay at 20.
        /// </summary>
        private int dimness = 20;
        private int brightness = 20;
        private bool highlight = false;
        /// <summary>
        /// Written by the mouse handlers and read only by OnPaint, and only while Highlight is on;
        /// Down is set only while IsButton is on.
        /// </summary>
        private MouseStates mouseState = MouseStates.None;
        /// <summary>
        /// Height of the glass band as a percentage of the control's height, kept within 0 to 100
        /// by its property.
        /// </summary>
        private int glassPositionPercentage = 50;
        /// <summary>
        /// Alpha of the white glass band at its top edge and at its bottom edge, kept within 0 to
        /// 255 by their properties.
        /// </summary>
        private int glassBeginAlpha = 50;
        private int glassEndAlpha = 150;
        private bool isButton = false;
        private GradPanelBorders borders;
        private bool drawRounded = false;
        private bool drawGlassEffect = false;
        /// <summary>
        /// Flags naming which corners the rounded path bends; each bit is tested on its own when
        /// filling.
        /// </summary>
        private RoundCorners corners = RoundCorners.none;
        private int glassPadLeft = 0;
        private int glassPadRight = 0;
        /// <summary>
        /// Corner radius; diameter and sizeF are derived from it only in the Radius setter, which
        /// the constructor calls so they also match this default.
        /// </summary>
        private int radius = 10;
        /// <summary>
        /// Colors picked at the start of each OnPaint and used only within that call.
        /// </summary>
        private Color col1;
        private Color col2;
        /// <summary>
        /// Shared by every instance; 2 pixels wide and centered on each border line, so about one
        /// pixel of it falls inside the control at each edge.
        /// </summary>
        private static Pen bordersPen = new Pen(Color.Gray,2.0f);
        private static GraphicsPath gp = new GraphicsPath();
        /// <summary>
        /// Whole-control rectangle, at least 1 by 1, set by the Resize handler; the rounded fill,
        /// its brush and the border arc boxes start from it.
        /// </summary>
        private Rectangle baseRect;
        /// <summary>
        /// Arc bounding box size, both sides twice the radius; radius 10 gives a 20 by 20 box.
        /// </summary>
        private float diameter;
        private SizeF sizeF;
        #endregion

        #region Properties


        [Description("# of pixels from the right to end the glass effect"),
        Category("Appearance"),
        DefaultValue(0),
        ]
        public int GlassPadRight
        {
            get { return glassPadRight; }
            set
            {
                // A value equal to or above the current Width is dropped and the old padding kept,
                // while the repaint still runs. Since the check uses the width at call time, a
                // control made narrower later can end up with padding wider than itself, and
                // OnPaint then keeps the band at least 1 pixel wide.
                if (value < Width)
                {
                    glassPadRight = value;
                }
                Invalidate();
            }
        }

        [Description("# of pixels from the left to start the glass effect"),
        DefaultValue(0),
        Category("Appearance"),
        ]
        public int GlassPadLeft
        {
            get { return glassPadLeft; }
            set
            {
                // Same rule as GlassPadRight: with Width 100, setting 100 leaves the old value in
                // place.
                if (value < Width)
                {
                    glassPadLeft = value;
                }
                Invalidate();
            }
        }

        [Description("Glass Begin Alpha"), Category("Appearance"), DefaultValue(50)]
        public int GlassBeginAlpha
        {
            get { return glassBeginAlpha; }
            set
            {
                // Clamped because Color.FromArgb in OnPaint throws for an alpha outside 0 to 255;
                // 300 becomes 255 and -5 becomes 0.
                value = Math.Max(0, value);
                value = Math.Min(255, value);
                glassBeginAlpha = value;
                Invalidate();
            }
        }

        [Description("Glass End Alpha"), Category("Appearance"), DefaultValue(150)]
        public int GlassEndAlpha
        {
            get { return glassEndAlpha; }
            set
            {
                // Same clamp as GlassBeginAlpha; this alpha is used at the band's bottom edge.
                value = Math.Max(0, value);
                value = Math.Min(255, value);
                glassEndAlpha = value;
                Invalidate();
            }
        }

        [Description("Glass Effect Position"), Category("Appearance"), DefaultValue(50)]
        public int GlassEffectPositionPercentage
        {
            get { return glassPositionPercentage; }
            set
            {
                // Clamped to 0 to 100; with Height 40, a value of 50 gives a band 20 pixels tall,
                // and 0 still gives 1 pixel, since OnPaint keeps the band height at least 1.
                value = Math.Max(0, value);
                value = Math.Min(100, value);
                glassPositionPercentage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Turning this on also rules out the plain BackColor shortcut at the start of OnPaint.
        /// </summary>
        [Description("Draw Glass Effect"), Category("Appearance")]
        public bool DrawGlassEffect
        {
            get { return drawGlassEffect; }
            set
            {
                drawGlassEffect = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gates the mouse press and release handlers; without it mouseState never reaches Down and
        /// PanelSelectedEvent is never raised.
        /// </summary>
        [Description("Act as a button"), Category("Appearance")]
        public bool IsButton
        {
            get { return isButton; }
            set
            {
                isButton = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Flags for the sides to draw; any value other than none also rules out the plain
        /// BackColor shortcut in OnPaint.
        /// </summary>
        [Description("Draw Borders"), Category("Appearance")]
        public GradPanelBorders Borders
        {
            get { return borders; }
            set
            {
                borders = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Turning this on makes every paint build a path from the corner flags and baseRect
        /// instead of filling the whole rectangle.
        /// </summary>
        [Description("Draw Corner Rounded"), Category("Appearance")]
        public bool Rounded
        {
            get { return drawRounded; }
            set
            {
                drawRounded = value;
                // A region left from rounded painting would keep clipping the control.
                if (!drawRounded)
                {
                    Region = null;
                }
                Invalidate();
            }
        }
        
        /// <summary>
        /// The fill path tests each corner bit on its own, but the border arcs are drawn only when
        /// this equals a single corner or all; for any other combination the corners are still
        /// rounded in the fill and get no arc.
        /// </summary>
        [Description("RoudnCorners "), Category("Appearance")]
        public RoundCorners RoundCorners
        {
            get { return corners; }
            set
            {
                corners = value;
                Invalidate();
            }
        }

        [Description("Radius of round"), Category("Appearance")]
        public int Radius
        {
            get { return radius; }
            set
            {
                // diameter and sizeF are refreshed at once, so a radius of 8 gives a 16 by 16 arc
                // box on the next paint.
                radius = value;
                diameter = radius * 2;
                sizeF = new SizeF(diameter, diameter);
                Invalidate();
            }
        }

        [Description("Highlight when the mouse is over"), Category("Appearance")]
        public bool Highlight
        {
            set
            {
                // Recomputes the derived colors too. Only children added while this is on get
                // enter and leave handlers, so turning it on later leaves existing children
                // without them.
                highlight = value;
                updateHighlights();
                Invalidate();
            }
            get
            {
                return highlight;
            }
        }

        [Description("Starting color for gradient"), Category("Appearance")]
        public Color StartColor
        {
            set
            {
                // The brighter and dimmer copies are rebuilt so they follow the new color; if it
                // then equals EndColor and no rounding, border or glass is on, OnPaint takes the
                // BackColor shortcut.
                startColor = value;
                updateHighlights();
                Invalidate();
            }
            get
            {
                return startColor;
            }
        }
        [Description("Ending color for gradient"), Category("Appearance")]
        public Color EndColor
        {
            set
            {
                // As with StartColor, the derived copies of this color are rebuilt before the
                // repaint.
                endColor = value;
                updateHighlights();
                Invalidate();
            }
            get
            {
                return endColor;
            }
        }
        [Description("Angle of gradient"), Category("Appearance")]
        public int GradientAngle
        {
            set
            {
                // Any int is taken as degrees; GDI+ measures it clockwise from the x-axis.
                gradAngle = value;
                Invalidate();
            }
            get
            {
                return gradAngle;
            }
        }
        #endregion

        #region Constructors
        public RENBELIXGradientPanel()
            : base()
        {
            // Hooks the panel's own Resize, mouse and ControlAdded events to the handlers below,
            // once per instance.
            InitializeComponent();
            // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, and
            // OptimizedDoubleBuffer draws it off screen first. SupportsTransparentBackColor must
            // be set before the transparent BackColor below, since Control rejects a transparent
            // BackColor without it.
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor |
             ControlStyles.AllPaintingInWmPaint |
             ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            BackColor = Color.Transparent;
            corners = RoundCorners.none;
            // Fills the brighter and dimmer copies from the default colors before any paint.
            updateHighlights();
            // Sizes the corner boxes for the default radius, and the rounded path for the initial
            // size, which raises no Resize.
            Radius = radius;
            RENBELIXGradientPanel_Resize(this, EventArgs.Empty);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Brightens each channel by brightness, capped at 255: (250, 100, 0) gives (255, 120, 20).
        /// The three-argument FromArgb returns an opaque color, so the source alpha is dropped.
        /// </summary>
        private Color calchighlight(Color selectedColor)
        {
            return Color.FromArgb(Math.Min(selectedColor.R + brightness, 255), Math.Min(selectedColor.G + brightness, 255),
                Math.Min(selectedColor.B + brightness, 255));
        }
        /// <summary>
        /// Darkens each channel by dimness, floored at 0: (10, 100, 200) gives (0, 80, 180); alpha
        /// is likewise dropped.
        /// </summary>
        private Color calclowlight(Color selectedColor)
        {
            return Color.FromArgb(Math.Max(selectedColor.R - dimness, 0), Math.Max(selectedColor.G - dimness, 0),
                Math.Max(selectedColor.B - dimness, 0));
        }
        /// <summary>
        /// Must run after any change to startColor or endColor, which is why both color setters,
        /// Highlight and the constructor call it.
        /// </summary>
        private void updateHighlights()
        {
            startColorH = calchighlight(startColor);
            endColorH = calchighlight(endColor);

            startColorL = calclowlight(startColor);
            endColorL = calclowlight(endColor);
        }
        /// <summary>
        /// The null check keeps a press with no subscriber from throwing; the extra repaint happens
        /// only when a handler ran, and the caller repaints anyway.
        /// </summary>
        private void FirePanelSelectedEvent()
        {
            if (PanelSelectedEvent != null)
            {
                PanelSelectedEvent(this);
                Invalidate();
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Releases components only on explicit disposal; the base class runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Called once from the constructor, so each handler is attached a single time.
        /// </summary>
        private void InitializeComponent()
        {
            Resize += new EventHandler(RENBELIXGradientPanel_Resize);
            MouseEnter += new EventHandler(RENBELIXGradientPanel_MouseEnter);
            MouseLeave += new EventHandler(RENBELIXGradientPanel_MouseLeave);
            MouseDown += new MouseEventHandler(RENBELIXGradientPanel_MouseDown);
            MouseUp += new MouseEventHandler(RENBELIXGradientPanel_MouseUp);
            ControlAdded += new ControlEventHandler(RENBELIXGradientPanel_ControlAdded);
        }

        /// <summary>
        /// Removes event handlers
        /// </summary>
        ~RENBELIXGradientPanel()
        {
            Resize -= new EventHandler(RENBELIXGradientPanel_Resize);
            MouseEnter -= new EventHandler(RENBELIXGradientPanel_MouseEnter);
            MouseLeave -= new EventHandler(RENBELIXGradientPanel_MouseLeave);
            MouseDown -= new MouseEventHandler(RENBELIXGradientPanel_MouseDown);
            MouseUp -= new MouseEventHandler(RENBELIXGradientPanel_MouseUp);
            ControlAdded -= new ControlEventHandler(RENBELIXGradientPanel_ControlAdded);

        }
        /// <summary>
        /// Each paint picks the color pair, fills either the whole rectangle or the rounded path,
        /// lays the glass band over it, then draws the chosen borders and their corner arcs, in
        /// that order so borders stay on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            //if no fancy drawing is required then just set the BackColor to StartColor
            if (StartColor == EndColor && drawRounded == false && borders == GradPanelBorders.none && drawGlassEffect == false)
            {
                // The background then comes from normal background painting in this color, and the
                // hover and pressed colors are not used, so mouse states show no change. Only this
                // branch calls base.OnPaint, so Paint event subscribers are raised only here.
                BackColor = StartColor;
                base.OnPaint(e);
                return;
            }
            if (Highlight)
            {
                // Pressed uses the dimmer pair and hover the brighter one; the default case keeps
                // the plain pair for any other state value.
                switch (mouseState)
                {
                    case MouseStates.None:
                        col1 = startColor;
                        col2 = endColor;
                        break;
                    case MouseStates.Down:
                        col1 = startColorL;
                        col2 = endColorL;
                        break;
                    case MouseStates.Over:
                        col1 = startColorH;
                        col2 = endColorH;
                        break;
                    default:
                        col1 = startColor;
                        col2 = endColor;
                        break;
                }
            }
            else
            {
                col1 = startColor;
                col2 = endColor;
            }
            if (!drawRounded)
            {
                // Width and height are kept at least 1 because LinearGradientBrush throws for an
                // empty rectangle, as when the panel is collapsed to zero height.
                Rectangle rect = new Rectangle(0, 0, Math.Max(Width, 1), Math.Max(Height, 1));
                // With the angle-scaling flag true, the angle is adjusted to the rectangle's
                // aspect ratio.
                using (LinearGradientBrush brush = new LinearGradientBrush(rect,
                    col1, col2, gradAngle, true))
                {
                    e.Graphics.FillRectangle(brush, rect);
                    if (drawGlassEffect)
                    {
                        // Band height as a share of the control's height: Height 40 at 50 percent
                        // gives 20.
                        int mid = Convert.ToInt32(Height * (glassPositionPercentage / 100d));
                        // The band runs from glassPadLeft across Width minus both pads, at least 1
                        // wide and tall: Width 200 with pads 10 and 30 gives x 10 and width 160.
                        Rectangle glass = new Rectangle(glassPadLeft, 0, Math.Max(1, Width - glassPadRight - glassPadLeft), Math.Max(1, mid));
                        // White fading from the begin alpha at the top to the end alpha at the
                        // bottom; angle 90 is not scaled here.
                        using (LinearGradientBrush glassBrush = new LinearGradientBrush(glass,
                            Color.FromArgb(glassBeginAlpha, 255, 255, 255), Color.FromArgb(glassEndAlpha, 255, 255, 255), 90, false))
                        {
                            e.Graphics.FillRectangle(glassBrush, glass);
                        }
                    }
                }
            }
            else
            {
                // baseRect is set only in the Resize handler, which the constructor calls too, and
                // is kept at least 1x1 there, so the brush rectangle is never empty.
                using (LinearGradientBrush brush = new LinearGradientBrush(baseRect,
                                         col1, col2, gradAngle, true))
                {
                    // The outline runs clockwise from the top-left corner. Within one open figure
                    // GraphicsPath joins each new segment to the end of the previous one with a
                    // straight line, so edges between two arcs need no segment of their own.
                    // nextPointX and nextPointY only start the straight edges added for square
                    // corners. With baseRect 100 by 50 and radius 10, the arc boxes sit at (0,0),
                    // (80,0), (80,30) and (0,30), each 20 by 20.
                    GraphicsPath path = new GraphicsPath();
                    RectangleF arcRect = new RectangleF(baseRect.Location, sizeF);

                    int nextPointX = 0;
                    int nextPointY = 0;
                    int startPointY = 0;
                    if ((corners & RoundCorners.topLeft) != 0)
                    {
                        path.AddArc(arcRect, 180, 90);
                        nextPointX = (int)arcRect.X;
                        startPointY = (int)arcRect.Y;
                    }
                    else
                    {
                        nextPointX = 0;
                        startPointY = 0;
                    }
                    if ((corners & RoundCorners.topRight) != 0)
                    {
                        arcRect.X = baseRect.Right - diameter;
                        path.AddArc(arcRect, 270, 90);
                        nextPointY = (int)arcRect.Y;
                    }
                    else
                    {
                        // Straight top edge when the top-right corner is square, running out to
                        // the right edge.
                        path.AddLine(nextPointX, 0, baseRect.Width, 0);
                        nextPointY = 0;
                    }
                   
                    if ((corners & RoundCorners.bottomRight) != 0)
                    {
                        arcRect.X = baseRect.Right - diameter;
                        arcRect.Y = baseRect.Bottom - diameter;
                        path.AddArc(arcRect, 0, 90);
                        nextPointX = (int)arcRect.X;
                    }
                    else
                    {
                        // Straight right edge down to the bottom when that corner is square.
                        path.AddLine(baseRect.Width, nextPointY, baseRect.Width, baseRect.Height);
                        nextPointX = baseRect.Width;
                    }
                    if ((corners & RoundCorners.bottomLeft) != 0)
                    {
                        arcRect.Y = baseRect.Bottom - diameter;
                        arcRect.X = baseRect.Left;
                        path.AddArc(arcRect, 90, 90);
                        nextPointY = (int)arcRect.Y;
                    }
                    else
                    {
                        // Straight bottom edge back to x 0 when the bottom-left corner is square.
                        path.AddLine(nextPointX, baseRect.Height, 0, baseRect.Height);
                        nextPointY = baseRect.Height;
                    }
                    if ((corners & RoundCorners.topLeft)==0)
                    {
                        // The left edge is added only for a square top-left corner; otherwise
                        // CloseFigure joins the last point to the start of the top-left arc.
                        path.AddLine(0, nextPointY, 0, startPointY);
                    }
                    path.CloseFigure();

                    // Clips the control to the path, so the area outside a rounded corner shows
                    // the parent and takes no mouse input, until Rounded is turned off. The region
                    // keeps its own copy of the path, and replaces the one of the last paint.
                    Region lastRegion = Region;
                    Region = new Region(path);
                    if (lastRegion != null)
                    {
                        // Disposed only after the new region is set, since the control holds the
                        // old one until then.
                        lastRegion.Dispose();
                    }
                    e.Graphics.FillPath(brush, path);
                    // Freed after both the region and the fill have used it.
                    path.Dispose();

                    // Same band as in the square-corner branch, drawn after the rounded fill.
                    if (drawGlassEffect)
                    {
                        int mid = Convert.ToInt32(Height * (glassPositionPercentage / 100d));
                        Rectangle glass = new Rectangle(glassPadLeft, 0, Math.Max(1,Width - glassPadRight - glassPadLeft), Math.Max(1, mid));
                        using (LinearGradientBrush glassBrush = new LinearGradientBrush(glass,
                            Color.FromArgb(glassBeginAlpha, 255, 255, 255), Color.FromArgb(glassEndAlpha, 255, 255, 255), 90, false))
                        {
                            e.Graphics.FillRectangle(glassBrush, glass);
                        }
                    }
                }
            }
            // Side lines run along the control's own Width and Height rather than baseRect, and
            // are drawn after every fill so they stay on top.
            if (borders != GradPanelBorders.none)
            {
                // A and B are the top corners, C and D the bottom ones; each side joins two of
                // them.
                Point A = new Point(0, 0);
                Point B = new Point(Width, 0);
                Point C = new Point(0, Height);
                Point D = new Point(Width, Height);

                // Each side is masked out on its own, so a combined value such as top with bottom
                // draws both lines.
                if ((Borders&GradPanelBorders.top)==GradPanelBorders.top)
                {
                    e.Graphics.DrawLine(bordersPen, A, B);

                }
                if ((Borders & GradPanelBorders.left)==GradPanelBorders.left)
                {
                    e.Graphics.DrawLine(bordersPen, A, C);

                }
                if ((Borders & GradPanelBorders.bottom)==GradPanelBorders.bottom)
                {
                    e.Graphics.DrawLine(bordersPen, C, D);
                }
                if ((Borders & GradPanelBorders.right)==GradPanelBorders.right)
                {
                    e.Graphics.DrawLine(bordersPen, B, D);
                }

                // A corner gets an arc only when rounding names it and both sides that meet there
                // are drawn. The arc traces the rounded outline near that corner, which the
                // straight lines running out to the control's corners do not follow.
                if (Rounded)
                {
                    RectangleF arcRect=new RectangleF(baseRect.Location,sizeF);
                
                    if ((RoundCorners == RoundCorners.topLeft) || (RoundCorners == RoundCorners.all))
                    {
                        if ((borders & GradPanelBorders.top)==GradPanelBorders.top && (Borders&GradPanelBorders.left)==GradPanelBorders.left)
                        {
                            arcRect.X = 0;
                            arcRect.Y = 0;
                            e.Graphics.DrawArc(bordersPen, arcRect,180,90);
                        }
                    }


                    if ((RoundCorners == RoundCorners.bottomLeft) || (RoundCorners == RoundCorners.all))
                    {
                        if ((borders & GradPanelBorders.bottom)==GradPanelBorders.bottom && (Borders&GradPanelBorders.left)==GradPanelBorders.left)
                        {
                            arcRect.X = 0;
                            // The box is moved to the bottom edge: Height 50 with a 20-high box
                            // gives y 30.
                            arcRect.Y = Height - arcRect.Height;
                            e.Graphics.DrawArc(bordersPen, arcRect,90,90);
                        }
                    }


                    if ((RoundCorners == RoundCorners.topRight) || (RoundCorners == RoundCorners.all))
                    {
                        if ((borders&GradPanelBorders.top)==GradPanelBorders.top && (Borders&GradPanelBorders.right)==GradPanelBorders.right)
                        {
                            // Moved to the right edge the same way: Width 100 with a 20-wide box
                            // gives x 80.
                            arcRect.X = Width - arcRect.Width;
                            arcRect.Y = 0;
                            e.Graphics.DrawArc(bordersPen, arcRect,270,90);
                        }
                    }


                    if ((RoundCorners == RoundCorners.bottomRight) || (RoundCorners == RoundCorners.all))
                    {
                        if ((borders&GradPanelBorders.bottom)==GradPanelBorders.bottom && (Borders&GradPanelBorders.right)==GradPanelBorders.right)
                        {
                            arcRect.X = Width - arcRect.Width;
                            arcRect.Y = Height - arcRect.Height;
                            e.Graphics.DrawArc(bordersPen, arcRect,0,90);
                        }
                    }
                }
            }
        }

        #endregion


        #region Event Management
        /// <summary>
        /// Kept at least 1 by 1 because the gradient brush in OnPaint throws on an empty rectangle.
        /// The repaint is needed because ResizeRedraw is not set, so otherwise only newly exposed
        /// parts would be drawn and the gradient and rounded path would not follow the new size.
        /// </summary>
        private void RENBELIXGradientPanel_Resize(object sender, EventArgs e)
        {
            baseRect = new Rectangle(0, 0, Math.Max(Width, 1), Math.Max(Height, 1));
            Invalidate();
        }
        /// <summary>
        /// Also hooked to children added while Highlight is on. Moving from the panel onto such a
        /// child runs this and then the child's enter, which leaves the state at Over. With
        /// Highlight off the state is left as it is.
        /// </summary>
        private void RENBELIXGradientPanel_MouseLeave(object sender, EventArgs e)
        {
            if (highlight)
            {
                mouseState = MouseStates.None;
                Invalidate();
            }
        }
        private void RENBELIXGradientPanel_MouseEnter(object sender, EventArgs e)
        {
            if (highlight)
            {
                mouseState = MouseStates.Over;
                Invalidate();
            }
        }
        /// <summary>
        /// Forwards a child's enter and leave to this panel's handlers, so hovering a child keeps
        /// the panel highlighted; the handlers are removed again when the child's handle is
        /// destroyed.
        /// </summary>
        void RENBELIXGradientPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            if (highlight)
            {
                try
                {
                    e.Control.MouseEnter += new EventHandler(RENBELIXGradientPanel_MouseEnter);
                    e.Control.MouseLeave += new EventHandler(RENBELIXGradientPanel_MouseLeave);
                    e.Control.HandleDestroyed += new EventHandler(Control_HandleDestroyed);//remove the events later. 
                }
                catch { };
            }
        }
        /// <summary>
        /// Any mouse button counts. Down changes the colors only if Highlight is also on, since
        /// OnPaint reads mouseState only then.
        /// </summary>
        void RENBELIXGradientPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (isButton)
            {
                mouseState = MouseStates.Down;
                FirePanelSelectedEvent();
                Invalidate();
            }
        }
        /// <summary>
        /// Sets Over rather than None; only a leave event returns the state to None.
        /// </summary>
        void RENBELIXGradientPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (isButton)
            {
                mouseState = MouseStates.Over;
                Invalidate();
            }
        }

        /// <summary>
        /// The removals use new delegates, which compare equal to the ones added because they name
        /// the same method on the same panel, so -= finds and removes them.
        /// </summary>
        void Control_HandleDestroyed(object sender, EventArgs e)
        {
            ((Control)sender).MouseEnter -= new EventHandler(RENBELIXGradientPanel_MouseEnter);
            ((Control)sender).MouseLeave -= new EventHandler(RENBELIXGradientPanel_MouseLeave);
            ((Control)sender).HandleDestroyed -= new EventHandler(Control_HandleDestroyed);
        }
        #endregion

   }
}
