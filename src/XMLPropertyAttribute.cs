/*
 * Marks a field that XMLReader fills from XML: name is the element (or, for XMLSerializeUtil, the
 * attribute) that holds its value. An array field of objects reads one object per child element
 * of that element; when creator is given, each object is made by the factory of that name (see
 * XMLReader) from the text of the child's element named creatorArg, instead of by the element
 * type's constructor.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class XMLPropertyAttribute : Attribute
{
    public string name;
    public string creator;
    public string creatorArg;

    public XMLPropertyAttribute(string name)
    {
        this.name = name;
    }

    public XMLPropertyAttribute(string name, string creator, string creatorArg)
    {
        this.name = name;
        this.creator = creator;
        this.creatorArg = creatorArg;
    }
}
