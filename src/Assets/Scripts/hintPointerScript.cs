// The column hint arrow: ElementDownScript's sprites and materials, and whether it points at a BED column.
public class hintPointerScript : ElementDownScript {
	/// <summary>
	/// The only field this subclass adds; everything else is ElementDownScript's.
	/// </summary>
	public bool isBED;
}
