/// <summary>
/// Holds one name/value pair for an analytics event; toString renders it as a JSON member, e.g.
/// name ad_code, value 2000, isString false gives "ad_code":2000.
/// </summary>
public class EventVerificationDetail
{
    public string name;
    public string value;

    //发送时是否带双引号
    public bool isString = true;
    
    public EventVerificationDetail(string name, object value,bool isString)
    {
        this.name = name;
        this.value = value.ToString();
        this.isString = isString;
    }

    public string toString()
    {
        return "\""+name+"\":" + string.Format(isString ? "\"{0}\"" : "{0}", value);
    }
}
