/*
 * Declares how a referenced file is opened as a Stream from an href and the SVG filename.
 */
using System.IO;

namespace DotNetProjects.SVGImage.SVG.FileLoaders
{
    public interface IExternalFileLoader
    {
        Stream LoadFile(string hRef, string svgFilename);
    }
}
