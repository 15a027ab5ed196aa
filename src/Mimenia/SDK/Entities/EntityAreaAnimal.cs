using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Дикое животное закрытой зоны: бродит по своей зоне, а при смене зоны уходит в новую.
    /// Не сохраняется: EntityAreaAnimalSpawner создаёт животных после загрузки.
    /// </summary>
    public class EntityAreaAnimal : EntityBase
    {
        public Area Area;
        public float Speed = 1f;

        private Vector3 target;

        protected override void Init()
        {
            IsTemporary = true;
            target = ViewObjectPosition;
        }

        public void ChangeArea(Area _area)
        {
            Area = _area;
            target = ViewObjectPosition;
        }

        private void Update()
        {
            if (Area == null) return;
            float distance = Vector3.Distance(ViewObjectPosition, target);
            // A new random point of the area once the last one is reached.
            if (distance <= 0f)
            {
                Bounds border = Area.ZoneBorder;
                target = new Vector3(Random.Range(border.min.x, border.max.x), target.y, Random.Range(border.min.z, border.max.z));
                return;
            }
            float step = Speed * Time.deltaTime;
            ViewObjectPosition = distance <= step ? target : Vector3.Lerp(ViewObjectPosition, target, step / distance);
        }
    } // class EntityAreaAnimal
} // namespace Mimenia.SDK.Entities
