/*
 * Holds pairs of original and replacement animation clips and lets callers read or replace the
 * replacement by the original clip's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationClipOverrides : List<KeyValuePair<AnimationClip, AnimationClip>>
{
    public AnimationClipOverrides(int capacity) : base(capacity) { }

    public AnimationClip this[string name]
    {
        // An unmatched name finds the default pair, so the getter returns null and the setter
        // changes nothing.
        get { return this.Find(x => x.Key.name.Equals(name)).Value; }
        set
        {
            int index = this.FindIndex(x => x.Key.name.Equals(name));
            if (index != -1)
                this[index] = new KeyValuePair<AnimationClip, AnimationClip>(this[index].Key, value);
        }
    }
    public AnimationClip FindKey(string name)
    {
        return this.Find(x => x.Key.name.Equals(name)).Key;
    }
}
