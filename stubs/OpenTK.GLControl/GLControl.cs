// Stand-in for OpenTK.GLControl (the WinForms control with an OpenGL context), which no
// registry here serves. A plain UserControl: MakeCurrent and SwapBuffers do nothing, so
// the mesh views draw nothing into it. OpenTK (the GL bindings) is the real package.
using System.Windows.Forms;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        public void MakeCurrent()
        {
        }

        public void SwapBuffers()
        {
        }
    }
}
