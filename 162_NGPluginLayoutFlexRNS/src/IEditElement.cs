/*
 * Pairs an editor with an NGCustomFooterElement that it reads its values from and writes them back
 * to.
 */
namespace NGPluginLayoutFlexRNS
{
    internal interface IEditElement
    {
        NGCustomFooterElement Element { get; set; }

        void    ReadFromElement();
        void    WriteToElement();
    }
}
