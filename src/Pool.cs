/*
 * Reuses Element instances made from one prefab. The constructor instantiates count copies up
 * front, and GetElement returns the first one whose IsBusy is false. When every element is busy,
 * it instantiates a new one and adds it, so the list only grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool
{
    public List<Element> Elements { get; private set; }
    Element _elementPrefab;

    public Pool(Element elementPrefab, int count)
    {
        // A negative count makes the List constructor throw ArgumentOutOfRangeException. A count
        // of 0 leaves the list empty, and the first GetElement call then creates the first
        // element.
        Elements = new List<Element>(count);
        _elementPrefab = elementPrefab;
        for (int i = 0; i < count; i++)
        {
            InstantiateElement();
        }
    }

    Element InstantiateElement()
    {
        var element = Object.Instantiate(_elementPrefab);
        Elements.Add(element);
        return element;
    }

    /// <summary>
    /// GetElement leaves IsBusy unchanged, so the caller must mark the element busy. Otherwise the
    /// next call returns the same element again.
    /// </summary>
    public Element GetElement()
    {
        Element element = null;
        foreach (var lement in Elements)
        {
            if (lement.IsBusy) continue;
            element = lement;
            break;
        }

        if (element == null)
        {
            element = InstantiateElement();
        }

        return element;
    }
}
