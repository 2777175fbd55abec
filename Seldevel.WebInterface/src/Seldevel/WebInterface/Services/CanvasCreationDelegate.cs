/*
 * Signature for a factory returning an NGraphics image canvas of the requested size.
 */
using NGraphics;

namespace Seldevel.WebInterface.Services
{
    public delegate IImageCanvas CanvasCreationDelegate(Size size);
}
