/*
 * Car node table row built from split fields; field 0 is skipped and field 1 must parse as an
 * integer.
 */
using System;

public class CarNodeTable : DatasBase
{
    public int Id;
    public string KeyName;
    public string ParentName;
    public string NodePath;

    public CarNodeTable(string[] str)
    {
        Id = Int32.Parse(str[1]);
        KeyName = str[2];
        ParentName = str[3];
        NodePath = str[4];
    }


}
