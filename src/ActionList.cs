public enum ActionList
{
	Draw,
	Erase,
	Stick
}
