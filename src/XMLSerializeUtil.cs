/*
 * Fills an object from one element of a scene data file: each field marked XMLProperty takes the
 * element's attribute of that name, when present (e.g. <Area id="1" areaType="0"
 * areaPoints="x,y,z,..."/>), converted as XMLReader converts values.
 */
using System;
using System.Reflection;
using System.Security;

public class XMLSerializeUtil
{
    public static void WriteToObject(object target, SecurityElement element)
    {
        foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            XMLPropertyAttribute property = (XMLPropertyAttribute)Attribute.GetCustomAttribute(field, typeof(XMLPropertyAttribute));
            if (property == null)
            {
                continue;
            }
            string value = element.Attribute(property.name);
            if (value != null)
            {
                field.SetValue(target, XMLReader.ParseValue(field.FieldType, value));
            }
        }
    }
}
