/*
 * Declares two category kinds and generic filter and sorting contracts, each turning an input list
 * into a new list.
 */
using System;
using System.Collections.Generic;

namespace brivinix.Src.Main.Business
{
    public enum CategoryType { SINGLE, GROUP };

    public interface IFilter<T>
    {
        List<T> Apply(List<T> input);
    }

    public interface ISorting<T>
    {
        List<T> Apply(List<T> input);

        String Name { get; }
    }
}
