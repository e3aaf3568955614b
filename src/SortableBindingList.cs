/*
 * BindingList that a bound grid can sort. It sorts its backing list in place, records the column
 * and direction, and raises a Reset so the grid redraws every row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// The list behind every grid: a BindingList that the grid can sort by a column.
/// </summary>
[Serializable()]
public class SortableBindingList<T> : BindingList<T>
{
    [NonSerialized()]
    private PropertyDescriptor sortProperty;
    private ListSortDirection sortDirection;
    private bool isSorted;

    protected override bool SupportsSortingCore { get { return true; } }
    protected override bool IsSortedCore { get { return isSorted; } }
    protected override PropertyDescriptor SortPropertyCore { get { return sortProperty; } }
    protected override ListSortDirection SortDirectionCore { get { return sortDirection; } }

    protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
    {
        // The cast relies on the backing store being a List<T>, which the parameterless
        // BindingList constructor creates.
        List<T> items = (List<T>)Items;
        // Flipping the sign gives descending order: comparing 2 with 5 yields -1 ascending and +1
        // descending.
        int sign = direction == ListSortDirection.Ascending ? 1 : -1;
        items.Sort((a, b) => sign * Comparer.Default.Compare(prop.GetValue(a), prop.GetValue(b)));
        sortProperty = prop;
        sortDirection = direction;
        isSorted = true;
        OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
    }

    protected override void RemoveSortCore()
    {
        sortProperty = null;
        // Only the sort markers are cleared; the items keep their sorted order.
        isSorted = false;
    }
}
