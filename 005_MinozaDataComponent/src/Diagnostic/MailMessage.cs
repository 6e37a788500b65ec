/*
 * Plain holder for one diagnostic entry: its level, time, text, thread and source location.
 */
using System;

namespace Minoza.DataComponent.Diagnostic
{
   public class MailMessage
   {
      public LevelEnum Level { get; set; }
      public DateTime When { get; set; }
      public String What { get; set; }
      public String ThreadName { get; set; }
      public String FileName { get; set; }
      /// <summary>
      /// Joins the file name and line number as file@line, for example Foo.cs@42, and rebuilds the
      /// string on each read.
      /// </summary>
      public String Where => $"{FileName}@{LineNumber}";
      public Int32 LineNumber { get; set; }
   }
}
