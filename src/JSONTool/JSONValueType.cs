/*
 * Lists the kinds of value a JSON document can hold.
 */
using System;

namespace JSONTool
{
    public enum JSONValueType
    {
        String, Number, Object, Array, Boolean, Null
    }
}
