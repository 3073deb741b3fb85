namespace RensaVex{
	/// <summary>
	/// The 26 cars in catalogue order: the value is the car id and the index into the prefab and
	/// capability arrays.
	/// </summary>
	public enum EPlayerType{
		RCC_CAR01 = 0,
		RCC_CAR02,
		RCC_CAR03,
		RCC_CAR04,
		RCC_CAR05,
		RCC_CAR06,
		RCC_CAR07,
		RCC_CAR08,
		RCC_CAR09,
		RCC_CAR10,
		RCC_CAR11,
		RCC_CAR12,
		RCC_CAR13,
		RCC_CAR14,
		RCC_CAR15,
		RCC_CAR16,
		RCC_CAR17,
		RCC_CAR18,
		RCC_CAR19,
		RCC_CAR20,
		RCC_CAR21,
		RCC_CAR22,
		RCC_CAR23,
		RCC_CAR24,
		RCC_CAR25,
		RCC_CAR26
	}
}
