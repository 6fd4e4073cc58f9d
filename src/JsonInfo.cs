/// <summary>
/// JSON shapes read from the phone app and the dealer and log services.
/// </summary>
public class SetID
{
    public string appid;
    public string carid;
    public string username;
    public string userphone;
}

public class InitInfo
{
    public string errmsg;
    public string uid;
    public string token;
    public string factory_id;
}

/// <summary>
/// Declares no fields, so none of the reply's values are kept.
/// </summary>
public class RecordUserOperationResult
{
}

public class Form
{
    /// <summary>
    /// ok is held as a string, not a bool.
    /// </summary>
    public string ok;
}

public class Location
{
    public string province;
    public string city;
    public string city_id;
}

public class SSSSInfo
{
    public string id;
    public string company;
    public string address;
    public string call;
}

/// <summary>
/// One reply carries both the dealer list and the car list.
/// </summary>
public class Agency
{
    public SSSSInfo[] dealers;
    public CarInfo[] cars;
}

public class CarInfo
{
    public string id;
    public string name;
}
