/// <summary>
/// Житель города, приходящий с заказом.
/// </summary>
public class EntityCitizen : EntityNPC
{
} // class EntityCitizen
