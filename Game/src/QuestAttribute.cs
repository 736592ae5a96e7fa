/*
 * Tags a class, and only a class, with a quest id.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class QuestAttribute : Attribute
{
    public QuestAttribute(QuestsId id)
    {
    }
}
