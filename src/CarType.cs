/*
 * Car type row from split fields; field 0 unused, field 1 an integer.
 */
using System;

public class CarType : DatasBase
{
    public int Id;
    public string CarId;
    public string CarKind;

    public CarType(String[] str)
    {
        this.Id = Int32.Parse(str[1]);
        this.CarId = str[2];
        this.CarKind = str[3];
    }
    
}
