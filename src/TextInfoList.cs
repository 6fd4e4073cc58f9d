/// <summary>
/// The media's text lists: prices, reviews and adverts.
/// </summary>
public class TextInfoList
{
}

/// <summary>
/// Each list type holds a single array field. JSON read into it, for example through
/// ReadFileTool.JsonToClass, fills that array from the key with the same name.
/// </summary>
public class PriceListInfo : TextInfoList
{
    public PriceInfo[] priceList;
}

public class EvaluateListInfo : TextInfoList
{
    public EvaluateInfo[] evaluateList;
}

public class AdvertiseListInfo : TextInfoList
{
    public AdvertiseInfo[] advertiseList;
}

/// <summary>
/// These are plain string pairs. Each constructor sets both fields in the order its parameters are
/// given.
/// </summary>
public class PriceInfo
{
    public string price;
    public string info;

    public PriceInfo(string price, string info)
    {
        this.price = price;
        this.info = info;
    }
}

public class EvaluateInfo
{
    public string info;
    public string text;

    public EvaluateInfo(string info, string text)
    {
        this.info = info;
        this.text = text;
    }
}

public class AdvertiseInfo
{
    public string info;
    public string url;

    public AdvertiseInfo(string info, string url)
    {
        this.info = info;
        this.url = url;
    }
}
