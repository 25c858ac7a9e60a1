/// <summary>
/// Eight delivery kinds numbered 0 to 7. NONE holds the zero default.
/// </summary>
public enum DeliveryType 
{
	NONE,
	PIZZA,
	HAMBURGER,
	CHICKEN,
	NOODLES,
	COFFEE,
	DRINK,
	ICECREAM
}
