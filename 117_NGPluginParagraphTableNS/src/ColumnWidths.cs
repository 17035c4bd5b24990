/*
 * Defines two enumerations. ColumnWidths runs from -3 to 3 around Default at 0, and CellTypes runs
 * from 0 to 10. Each has an Undefined value of 999 that lies outside its regular range.
 */
using System;
using System.Collections.Generic;

namespace NGPluginParagraphTableNS
{
    public enum ColumnWidths
    {
        Smallest = -3,
        Smaller = -2,
        Small = -1,
        Default = 0,
        Large = 1,
        Larger = 2,
        Largest = 3,
        Undefined = 999
    }

     public enum CellTypes
    {
        Empty = 0,
        Text = 1,
        Int = 2,
        Double = 3,
        Date = 4,
        Picture = 5,
        Boolean = 6,
        Icon = 7,
        Button = 8,
        List = 9,
        Product = 10,
        Undefined = 999
    }
}
