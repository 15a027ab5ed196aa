/*
 * Empty PropertyAttribute subclass with no data; any meaning comes from code that reads it.
 */
using UnityEngine;


public class BankBundleAttribute : PropertyAttribute
{
    public BankBundleAttribute()
    {

    }


}
