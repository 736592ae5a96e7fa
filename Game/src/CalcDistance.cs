/*
 * Gives distance helpers for characters. Vectors returns straight-line distance between points or
 * objects. Path asks the character's walk behaviour for a path length, or returns infinity if it
 * cannot walk. LeastPathToWareHouse and LeastPathToFoodTable scan the global warehouse or food
 * table lists for the entry closest to the character in a straight line.
 */
using UnityEngine;

/// <summary>
/// вычисляет дистанцию
/// </summary>
static public class CalcDistance {

    /// <summary>
    /// расстояние между точками
    /// </summary>
    /// <param name="v1"> точка 1</param>
    /// <param name="v2"> точка 2</param>
    /// <returns>дистанция между ними</returns>
    static public float Vectors(Vector3 v1, Vector3 v2)
    {
        return Vector3.Distance(v1, v2);
    }

    static public float Vectors(GameObject obj1, GameObject obj2)
    {
        return Vectors(obj1.transform.position, obj2.transform.position);
    }

    /// <summary>
    /// расчитывает путь от объекта или позиции до точки
    /// </summary>
    /// <param name="character">объект</param>
    /// <param name="position">позиция</param>
    /// <returns>длину пути</returns>
    static public float Path(BaseCharacter character, Vector3 position)
    {
        // если ходит
        IBehaviour behaviour;
        // The behaviour must both be found and be a Walk, since only Walk offers GetDistance.
        if (character.TryGetBehaviour(typeof(Walk), out behaviour) && behaviour is Walk)
        {
            // узнаем расстояние, используя A*
            return (behaviour as Walk).GetDistance(position);
        }
        // Infinity lets callers treat a character that cannot walk as farther than any real path.
        return float.PositiveInfinity;
    }

    /// <summary>
    /// вычисляет для персонажа ближайший склад по пути 
    /// </summary>
    /// <param name="character">данные персонажа, для которого производится рассчёт</param>
    /// <returns>ближайший склад</returns>
    static public GameObject LeastPathToWareHouse(BaseCharacter character)
    {
        // Starting from float.MaxValue means any entry is closer; with an empty list the result is
        // null.
        float leastPath = float.MaxValue;
        GameObject warehouse = null;
        Vector3 characterPosition = character.gameObject.transform.position;
        foreach (var element in SystemVars.Instance.WarehouseList)
        {
            var go = element.gameObject;
            float distance = Vectors(go.transform.position, characterPosition);
            // Because the comparison is strict, the first of two equally distant warehouses wins.
            if (distance < leastPath)
            {
                warehouse = element.gameObject;
                leastPath = distance;
            }
        }
        return warehouse;
    }

    /// <summary>
    /// вычисляет для персонажа ближайший стол с едой по пути 
    /// </summary>
    /// <param name="character">данные об участвующем в рассчёте персонаже </param>
    /// <returns>ближайший стол</returns>
	static public GameObject LeastPathToFoodTable(BaseCharacter character)
    {
        // Same straight-line scan as for warehouses: null for an empty list, and the earlier entry
        // wins a tie.
        float leastPath = float.MaxValue;
        GameObject foodTable = null;
        Vector3 characterPosition = character.gameObject.transform.position;
        foreach (var element in SystemVars.Instance.FoodTableList)
        {
            var go = element.gameObject;
            float distance = Vectors(go.transform.position, characterPosition);
            if (distance < leastPath)
            {
                foodTable = element.gameObject;
                leastPath = distance;
            }
        }
        return foodTable;
    }
}
