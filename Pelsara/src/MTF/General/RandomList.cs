using System.Collections.Generic;

namespace Pelsara.MTF.General
{
    /// <summary>
    /// Items with weights; ChooseRandom picks one with a chance proportional to its weight, or the
    /// default value when the list is empty or all weights are zero.
    /// </summary>
    public class RandomList<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly List<float> weights = new List<float>();

        public int Count => items.Count;

        public T this[int index] => items[index];

        public void Add(T item, float weight)
        {
            items.Add(item);
            weights.Add(weight);
        }

        public void AddOrUpdate(T item, float weight)
        {
            var index = items.IndexOf(item);
            if (index < 0)
            {
                Add(item, weight);
            }
            else
            {
                weights[index] = weight;
            }
        }

        public void Clear()
        {
            items.Clear();
            weights.Clear();
        }

        public T ChooseRandom()
        {
            var total = 0f;
            for (var i = 0; i < weights.Count; i++)
            {
                total += weights[i];
            }

            if (total <= 0f)
            {
                return default(T);
            }

            var pick = UnityEngine.Random.Range(0f, total);
            for (var i = 0; i < items.Count; i++)
            {
                pick -= weights[i];
                if (pick < 0f)
                {
                    return items[i];
                }
            }

            // Range may return its upper bound; that falls to the last item with weight.
            return items[weights.FindLastIndex(weight => weight > 0f)];
        }
    }
}
