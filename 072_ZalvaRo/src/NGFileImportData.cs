/*
 * Metadata about one file to import. Instances sort by Filename using culture-sensitive string
 * comparison.
 */
using System;
namespace ZalvaRo
{
  public class NGFileImportData : IComparable<NGFileImportData>
  {
    public string Filename;
    public string Copyright;
    public string CopyrightUrl;
    public string Caption;
    public string Summary;


    public NGFileImportData( string filename ):base()
    {
      Filename = filename;
    }

    public int CompareTo(NGFileImportData other)
    {
      return Filename.CompareTo(other.Filename);
    }


  }
}
