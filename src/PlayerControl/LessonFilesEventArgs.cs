/*
 * Passes a lesson-file event kind and, optionally, file names to handlers; the one-argument
 * constructor leaves FileNames null.
 */
using System;

namespace PlayerControl
{
    public class LessonFilesEventArgs : EventArgs
    {
        private EventTypeLessonFile eventType;
        private String[] stringDataTable;

        public LessonFilesEventArgs(EventTypeLessonFile type)
        {
            eventType = type;
        }
        public LessonFilesEventArgs(EventTypeLessonFile type, string[] strTable)
        {
            eventType = type;
            // A null table throws here; the field ends up holding the caller's array itself.
            stringDataTable =new string[strTable.Length];
            stringDataTable = strTable;

        
        }
        public  EventTypeLessonFile Event
        {
            get { return eventType; }
            set { eventType = value; }
        }
        public string[] FileNames
        {
            get { return stringDataTable; }
            set { 
                // As in the constructor, null throws and the array is shared.
                stringDataTable =new string[value.Length];
                stringDataTable = value; 
            }
        }
    }
}
