/*
 * Plain record of a property's name, value, category, part value and total.
 */
using System;

public class Prop_Info
{
    public String propname;
    public String propvalue;
    public Int32 Category;
    public String partvalue;
    public Int32 total;
}
