/*
 * Value struct of search options: Criteria text, one Boolean per object kind and a LimitCount. By
 * default every flag is false and LimitCount is zero.
 */
using System;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Windows;

namespace ZalvaRo
{
//
// ---------------------------------------------
//
public struct NGSearchObjectsSettings
{

    public String Criteria;
    public Boolean SearchTopics;
    public Boolean SearchPages;
    public Boolean SearchParagraphs;
    public Boolean SearchPictures;
    public Boolean SearchDownloads;
    public Boolean SearchProducts;
    public Int32 LimitCount;

}
}
