// Stand-in for OpenTK.GLControl (the WinForms control with an OpenGL context), which no
// registry here serves. On Windows it creates an OpenTK GraphicsContext for its window when
// the handle is created, makes it current and loads the GL entry points; MakeCurrent and
// SwapBuffers act on it, and it is disposed with the handle. Elsewhere OpenTK has no window
// info for a WinForms handle: it has no context, MakeCurrent and SwapBuffers do nothing and
// the mesh views draw nothing. OpenTK (the GL bindings and the context) is the real package.
using System;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        IWindowInfo window;
        GraphicsContext context;

        // CS_OWNDC: the window keeps the device context the GL context draws into
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= 0x20;
                return cp;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            if (Configuration.RunningOnWindows)
            {
                window = Utilities.CreateWindowsWindowInfo(Handle);
                context = new GraphicsContext(GraphicsMode.Default, window);
                context.MakeCurrent(window);
                context.LoadAll();
            }
            base.OnHandleCreated(e);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (context != null)
            {
                context.Dispose();
                context = null;
                window.Dispose();
            }
            base.OnHandleDestroyed(e);
        }

        public void MakeCurrent()
        {
            if (context != null)
                context.MakeCurrent(window);
        }

        public void SwapBuffers()
        {
            if (context != null)
                context.SwapBuffers();
        }
    }
}
