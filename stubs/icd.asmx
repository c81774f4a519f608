<%@ WebService Language="C#" Class="ICD" %>
// Stand-in for the ICD web service: answers the four operations that WinICD's proxy calls
// (src/icdws/Service1.cs) from the entries in icd.xml, as SOAP document/literal.
using System;
using System.Collections;
using System.IO;
using System.Web.Services;
using System.Xml.Serialization;

[WebService(Namespace="http://www.icd-service.example")]
public class ICD : WebService
{
    [WebMethod]
    public WORD[] SearchWord(string query, bool partial)
    {
        if (query == null || query == "")
            return null;
        return Words(delegate(ITEM item) {
            foreach (string name in new string[] { item.word.title, item.word.english, item.word.japanese })
                if (partial ? name.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
                            : String.Equals(name, query, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        });
    }

    [WebMethod]
    public ITEM GetItemById(string id)
    {
        foreach (ITEM item in Load())
            if (item.word.id == id)
                return item;
        // Sent to the client as a SOAP fault.
        throw new ArgumentException("no entry with id " + id);
    }

    [WebMethod]
    public WORD[] FullTextSearch(string query)
    {
        return Words(delegate(ITEM item) { return item.meaning.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0; });
    }

    [WebMethod]
    public WORD[] EnumWords()
    {
        return Words(delegate(ITEM item) { return true; });
    }

    /// <summary>
    /// The words of the matching entries, or null (no result element) when none matches.
    /// </summary>
    private WORD[] Words(Predicate<ITEM> match)
    {
        ArrayList words = new ArrayList();
        foreach (ITEM item in Load())
            if (match(item))
                words.Add(item.word);
        return words.Count == 0 ? null : (WORD[])words.ToArray(typeof(WORD));
    }

    private ITEM[] Load()
    {
        using (FileStream fs = File.OpenRead(Server.MapPath("icd.xml")))
            return (ITEM[])new XmlSerializer(typeof(ITEM[]), new XmlRootAttribute("ICD")).Deserialize(fs);
    }
}

public class WORD
{
    public string title;
    public string id;
    public string english;
    public string japanese;
}

public class WEBPAGE
{
    public string title;
    public string url;
}

/// <summary>
/// A list that an entry lacks in icd.xml stays null and is left out of the answer.
/// </summary>
public class ITEM
{
    public WORD word;
    public WORD[] aliases;
    public string meaning;
    public WEBPAGE[] links;
    public WORD[] refs;
    public string url;
}
