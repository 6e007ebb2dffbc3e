namespace Elev
{
    /// <summary>
    /// The field indexes that ElevForm writes for an ETAK class, and the editor's name.
    /// </summary>
    public struct ETAKFields
    {
        public int ChangerField;
        public int ChangeDateField;
        public int HeightSourceField;
        public string EditorName;
    }
}
