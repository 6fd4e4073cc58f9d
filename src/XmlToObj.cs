/*
 * Turns XML strings into settings and info objects. The constructor copies recognised children of
 * the root element into static GlobalControl fields. The static methods build arrays of
 * HotPointInfo, PriceInfo, EvaluateInfo or AdvertiseInfo, one per child of root, plus list
 * wrappers holding those arrays. XmlToDocumentInfo fills GlobalControl's document dictionary and
 * explanation texts, and XmlToPermission reads two permission values. Every parser sets
 * XmlResolver to null before loading and expects a root element named root; a missing root or
 * child element makes SelectSingleNode return null and the next InnerText read throw.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class XmlToObj
{
    /// <summary>
    /// Built only for its side effects, the object itself holds no data. Unknown element names are
    /// ignored, and a repeated element overwrites the value taken from the earlier one.
    /// </summary>
    public  XmlToObj(string _xml)
    {
        XmlDocument _doc = new XmlDocument();
        _doc.XmlResolver = null;
        _doc.LoadXml(_xml);
        XmlNodeList xnl = _doc.SelectSingleNode("root").ChildNodes;
        // The loop casts each child to XmlElement, so a comment or text node directly under root
        // fails the cast.
        foreach (XmlElement x in xnl)
        {
            if (x.Name == "SceneBundleName")
            {
                GlobalControl.SceneBundleName = x.InnerText;
            }
            else if (x.Name == "SceneName")
            {
                GlobalControl.SceneName = x.InnerText;
            }
            else if(x.Name == "loadFileSize")
            {
                GlobalControl.LoadFileSize = x.InnerText;
            }
            else if (x.Name == "FormBundlePath")
            {
                GlobalControl.FormBundlePath = x.InnerText;
            }
            else if(x.Name == "FormBundleName")
            {
                GlobalControl.FormBundleName = x.InnerText;
            }
            else if(x.Name == "FormName")
            {
                GlobalControl.FormName = x.InnerText;
            }
            else if (x.Name == "SoundBundlePath")
            {
                GlobalControl.SoundBundlePath = x.InnerText;
            }
            else if (x.Name == "SoundBundleName")
            {
                GlobalControl.SoundBundleName = x.InnerText;
            }
            else if (x.Name == "InteriorBundlePath")
            {
                GlobalControl.InteriorBundlePath = x.InnerText;
            }
            else if (x.Name == "InteriorBundleName")
            {
                GlobalControl.InteriorBundleName = x.InnerText;
            }
            else if (x.Name == "CarTestBundlePath")
            {
                GlobalControl.CarTestBundlePath = x.InnerText;
            }
            else if (x.Name == "CarTestBundleName")
            {
                GlobalControl.CarTestBundleName = x.InnerText;
            }
            else if(x.Name == "url")
            {
                // The url element nests its addresses one level deeper, and they are matched by
                // name in the same way.
                foreach (XmlElement nl in x.ChildNodes)
                {
                    if (nl.Name == "bookTestDriveURL")
                    {
                        GlobalControl.bookTestDriveURL = nl.InnerText;
                    }
                    else if (nl.Name == "teleURL")
                    {
                        GlobalControl.teleURL = nl.InnerText;
                    }
                    else if (nl.Name == "BillBookCarURL")
                    {
                        GlobalControl.BillBookCarURL = nl.InnerText;
                    }
                    else if(nl.Name == "initURL")
                    {
                        GlobalControl.initURL = nl.InnerText;
                    }
                    else if (nl.Name == "operationURL")
                    {
                        GlobalControl.operationURL = nl.InnerText;
                    }
                    else if (nl.Name == "ssssInfoURL")
                    {
                        GlobalControl.ssssInfoURL = nl.InnerText;
                    }
                    else if (nl.Name == "carTypeURL")
                    {
                        GlobalControl.carTypeURL = nl.InnerText;
                    }
                    else if (nl.Name == "cityProvinceURL")
                    {
                        GlobalControl.cityProvinceURL = nl.InnerText;
                    }
                    else if (nl.Name == "enquiryURL")
                    {
                        GlobalControl.enquiryURL = nl.InnerText;
                    }
                }
            }
        }

    }
    /// <summary>
    /// One HotPointInfo per child of root, in document order; each child needs all nine named
    /// sub-elements, which are passed to the constructor in this order.
    /// </summary>
    public static HotPointInfo[] XmlToHotPointInfoArray(string _xml)
    {
        XmlDocument _doc = new XmlDocument();
        _doc.XmlResolver = null;
        _doc.LoadXml(_xml);
        XmlNodeList xnl = _doc.SelectSingleNode("root").ChildNodes;
        // An empty root gives an empty array rather than null.
        HotPointInfo[] hpis = new HotPointInfo[xnl.Count];
        for (int i = 0; i < hpis.Length; i++)
        {
            hpis[i] = new HotPointInfo(xnl[i].SelectSingleNode("name").InnerText,
                                         xnl[i].SelectSingleNode("sourceURL").InnerText,
                                         xnl[i].SelectSingleNode("carTitle").InnerText,
                                          xnl[i].SelectSingleNode("hotPointTitle").InnerText,
                                          xnl[i].SelectSingleNode("content").InnerText,
                                          xnl[i].SelectSingleNode("sourceType").InnerText,
                                          xnl[i].SelectSingleNode("part").InnerText,
                                          xnl[i].SelectSingleNode("number").InnerText,
                                          xnl[i].SelectSingleNode("version").InnerText);
        }
        return hpis;
    }
    /// <summary>
    /// Wraps the parsed array; parse errors come from XmlToHotPointInfoArray.
    /// </summary>
    public static HotPointListInfo XmlToHotPointListInfo(string _xml)
    {
        HotPointListInfo _hpli = new HotPointListInfo();
        _hpli.hotPoint = XmlToHotPointInfoArray(_xml);
        return _hpli;
    }

    /// <summary>
    /// Each child of root needs price and info sub-elements; the result keeps document order.
    /// </summary>
    public static PriceInfo[] XmlToPriceInfoArray(string _xml)
    {
        XmlDocument _doc = new XmlDocument();
        _doc.XmlResolver = null;
        _doc.LoadXml(_xml);
        XmlNodeList xnl = _doc.SelectSingleNode("root").ChildNodes;
        PriceInfo[] pis = new PriceInfo[xnl.Count];
        for (int i = 0; i < pis.Length; i++)
        {
            pis[i] = new PriceInfo(xnl[i].SelectSingleNode("price").InnerText, xnl[i].SelectSingleNode("info").InnerText);
        }
        return pis;
    }

    public static PriceListInfo XmlToPriceListInfo(string _xml)
    {
        PriceListInfo _pli = new PriceListInfo();
        _pli.priceList = XmlToPriceInfoArray(_xml);
        return _pli;
    }

    /// <summary>
    /// Each child of root needs info and text sub-elements, read in that order.
    /// </summary>
    public static EvaluateInfo[] XmlToEvaluateInfoArray(string _xml)
    {
        XmlDocument _doc = new XmlDocument();
        _doc.XmlResolver = null;
        _doc.LoadXml(_xml);
        XmlNodeList xnl = _doc.SelectSingleNode("root").ChildNodes;
        EvaluateInfo[] infos = new EvaluateInfo[xnl.Count];
        for (int i = 0; i < infos.Length; i++)
        {
            infos[i] = new EvaluateInfo(xnl[i].SelectSingleNode("info").InnerText, xnl[i].SelectSingleNode("text").InnerText);
        }
        return infos;
    }
    public static EvaluateListInfo XmlToEvaluateListInfo(string _xml)
    {
        EvaluateListInfo _ELI = new EvaluateListInfo();
        _ELI.evaluateList = XmlToEvaluateInfoArray(_xml);
        return _ELI;
    }

    /// <summary>
    /// Each child of root needs info and url sub-elements.
    /// </summary>
    public static AdvertiseInfo[] XmlToAdvertiseInfoArray(string _xml)
    {
        XmlDocument _doc = new XmlDocument();
        _doc.XmlResolver = null;
        _doc.LoadXml(_xml);
        XmlNodeList xnl = _doc.SelectSingleNode("root").ChildNodes;
        AdvertiseInfo[] infos = new AdvertiseInfo[xnl.Count];
        for (int i = 0; i < infos.Length; i++)
        {
            infos[i] = new AdvertiseInfo(xnl[i].SelectSingleNode("info").InnerText, xnl[i].SelectSingleNode("url").InnerText);
        }
        return infos;
    }
    public static AdvertiseListInfo XmlToAdvertiseListInfo(string _xml)
    {
        AdvertiseListInfo _ALI = new AdvertiseListInfo();
        _ALI.advertiseList = XmlToAdvertiseInfoArray(_xml);
        return _ALI;
    }

    public static void XmlToDocumentInfo(string _xml)
    {
        // The dictionary is replaced before parsing, so entries from an earlier call are dropped
        // even if this parse then fails.
        GlobalControl.DocumentDic = new Dictionary<string, DocumentInfo>();
        XmlDocument _doc = new XmlDocument();
        _doc.XmlResolver = null;
        _doc.LoadXml(_xml);
        XmlNodeList xnl = _doc.SelectSingleNode("root").ChildNodes;
        foreach (XmlElement x in xnl)
        {
            if (x.Name == "Alert")
            {
                // Each entry is keyed by its element name; for example, an Alert child named NoNet
                // with Head and Content sub-elements becomes DocumentDic["NoNet"].
                foreach (XmlElement nl1 in x)
                {
                    GlobalControl.DocumentDic[nl1.Name] = new DocumentInfo(nl1.SelectSingleNode("Head").InnerText, nl1.SelectSingleNode("Content").InnerText);
                }
            }
            // Alert and Form share one dictionary, so a name used in both keeps the entry that
            // comes later in the document.
            if (x.Name == "Form")
            {
                foreach (XmlElement nl2 in x)
                {
                    GlobalControl.DocumentDic[nl2.Name] = new DocumentInfo(nl2.SelectSingleNode("Head").InnerText, nl2.SelectSingleNode("Content").InnerText);
                }
            }
            if (x.Name == "ShuoMing")
            {
                // Only these four named texts are read; other children of ShuoMing are ignored.
                foreach (XmlElement nl2 in x.ChildNodes)
                {
                    if (nl2.Name == "loadCarShuoMing")
                    {
                        GlobalControl.ShuomingContent_car = nl2.InnerText;
                    }
                    else if (nl2.Name == "loadCarShuoMingsub")
                    {
                        GlobalControl.ShuomingContent_car_sub = nl2.InnerText;
                    }
                    else if (nl2.Name == "loadBasedataShuoMing")
                    {
                        GlobalControl.ShuomingContent_base = nl2.InnerText;
                    }
                    else if (nl2.Name == "loadBasedataShuoMingsub")
                    {
                        GlobalControl.ShuomingContent_base_sub = nl2.InnerText;
                    }
                }
            }

        }
    }
    /// <summary>
    /// Every child of root is read for testDrive and agency, each overwriting the last, so only the
    /// final child's values remain; with no children the Permission keeps its initial fields.
    /// </summary>
    public static Permission XmlToPermission(string xml)
    {
        Permission _per = new Permission();
        XmlDocument _doc = new XmlDocument();
        _doc.XmlResolver = null;
        _doc.LoadXml(xml);
        XmlNodeList xnl = _doc.SelectSingleNode("root").ChildNodes;
        for (int i = 0; i < xnl.Count; i++)
        {
            _per.testDrive = xnl[i].SelectSingleNode("testDrive").InnerText;
            _per.agency = xnl[i].SelectSingleNode("agency").InnerText;
        }
        return _per;
    }
}
