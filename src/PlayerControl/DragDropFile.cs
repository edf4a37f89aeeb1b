/*
 * Holds a dropped file's path as given and its bare file name, which ToString returns for display.
 */
using System;

namespace PlayerControl
{
    public class DragDropFile
    {
        String filename;
        string fullpath;

        //properties
        public string Filename { get { return filename; } }
        public string FullFilename { get { return fullpath; } }

        //constructor
        public DragDropFile(string _filename)
        {
            fullpath = _filename;
            System.IO.FileInfo fi = new System.IO.FileInfo(_filename);
            // Name is the last path segment, so "C:\lessons\a.txt" gives "a.txt".
            filename = fi.Name;
        }

        public override string ToString()
        {
            return filename;
        }
    }
}
