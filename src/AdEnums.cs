	/**
	 * Value to set the position of a banner ad on the screen's vertical axis.
	 */
	public enum AdVerticalPosition
	{
		/** vertically centered on the screen */
		CENTER_VERTICAL = 0,

		/** at the top of the screen */
		TOP = 1,

		/** at the bottom of the screen */
		BOTTOM = 2
	};

	/**
	 * Value to set the position of a banner ad on the screen's horizontal axis.
	 */
	public enum AdHorizontalPosition
	{
		/** horizontally centered on the screen */
		CENTER_HORIZONTAL = 0,

		/** horizontally on the left of the screen */
		LEFT = 1,

		/** horizontally on the right of the screen */
		RIGHT = 2
	};

	/**
	 * Size of a banner ad.
	 */
	public enum AdSize
	{
		/// <summary>
		/// The explicit values fix each size to an integer from 0 to 4, so reordering the names
		/// leaves their numbers unchanged.
		/// </summary>
		BANNER = 0, IAB_MRECT = 1, IAB_BANNER = 2, IAB_LEADERBOARD = 3, SMART_BANNER = 4
	};

	/// <summary>
	/// UNKNOWN is 0, so it is the default value of an unset AdGender field.
	/// </summary>
	public enum AdGender
	{
		UNKNOWN = 0, MALE = 1, FEMALE = 2
	};

	/// <summary>
	/// HORIZONTAL is 0 and is therefore the default orientation.
	/// </summary>
	public enum AdOrientation
	{
		HORIZONTAL = 0, VERTICAL = 1
	};

	
	public enum AdMockupStyle
	{
		DARK = 0, LIGHT = 1
	};


	/// <summary>
	/// Months are zero-based, from JANUARY 0 to DECEMBER 11, one less than the usual calendar
	/// number; for example, MARCH is 2.
	/// </summary>
	public enum AdMonth
	{
		JANUARY = 0, FEBRUARY = 1, MARCH = 2, APRIL = 3, MAY = 4, JUNE = 5, JULY = 6, AUGUST = 7, SEPTEMBER = 8, OCTOBER = 9, NOVEMBER = 10, DECEMBER = 11
	};
