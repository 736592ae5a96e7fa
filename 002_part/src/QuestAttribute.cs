using System;

[AttributeUsage(AttributeTargets.Class)]
public class QuestAttribute : Attribute
{
    public QuestAttribute(QuestsId id)
    {
        Id = id;
    }

    public QuestsId Id { get; private set; }
}
