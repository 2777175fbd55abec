/*
 * Wraps a CanvasCreationDelegate in a class instance, exposing it through a read-only field that
 * only the constructor sets.
 */
using System.Text.Encodings.Web;
using Microsoft.Extensions.FileProviders;
using NGraphics;
using WebInterface;
using Seldevel.WebInterface.Services;

namespace App.Web.Dashboard
{
    public class CanvasCreationHolder
    {
        public readonly CanvasCreationDelegate CanvasCreation;
        public CanvasCreationHolder(CanvasCreationDelegate canvasCreation) { CanvasCreation = canvasCreation; }
    }
}
