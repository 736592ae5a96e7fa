public interface IBuilding
{
}
