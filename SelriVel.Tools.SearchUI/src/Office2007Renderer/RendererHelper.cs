/*
 * Each of the three helper classes changes one Graphics setting in its constructor and saves the
 * old value. Dispose puts the saved value back, so a using block limits the change to its body.
 * The classes are smoothing, text rendering hint and clip region.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Office2007Renderer
{
    public class UseAntiAlias : IDisposable
    {
       private Graphics _g;
        private SmoothingMode _old;
        public UseAntiAlias(Graphics g)
        {
            _g = g;
            _old = _g.SmoothingMode;
            _g.SmoothingMode = SmoothingMode.AntiAlias;
        }

        public void Dispose()
        {
            _g.SmoothingMode = _old;
        }
    }

public class UseClearTypeGridFit : IDisposable
{
    private Graphics _g;
    private System.Drawing.Text.TextRenderingHint _old;
    public UseClearTypeGridFit(Graphics g)
    {
        _g = g;
        _old = _g.TextRenderingHint;
        _g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
    }

    public void Dispose()
    {
        _g.TextRenderingHint = _old;
    }
}

public class UseClipping : IDisposable
{
    private Graphics _g;
    private System.Drawing.Region _old;

    public UseClipping(Graphics g, System.Drawing.Drawing2D.GraphicsPath path)
    {
        _g = g;
        _old = g.Clip;
        // The intersection is done on a clone so that _old stays unchanged for Dispose to restore.
        // The new clip is the old clip narrowed to the path, never widened.
        System.Drawing.Region r = _old.Clone();
        r.Intersect(path);
        _g.Clip = r;
    }

    public UseClipping(Graphics g, System.Drawing.Region region)
    {
        _g = g;
        _old = g.Clip;
        System.Drawing.Region r = _old.Clone();
        r.Intersect(region);
        _g.Clip = r;
    }

    public void Dispose()
    {
        _g.Clip = _old;
    }
}
}
