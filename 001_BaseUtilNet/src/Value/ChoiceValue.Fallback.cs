namespace BaseUtil.Net.Value
{
	public partial class ChoiceValue<T>
	{
		/// <summary>
		/// Asks the handler for a replacement of currentChoice. The handler is usable only when it
		/// answers and its answer is a valid choice. On an empty list nothing can be checked, so
		/// the handler is accepted and the current choice kept.
		/// </summary>
		private bool ValidateHandler(T currentChoice, out T newChoice, FallbackHandler handler)
		{
			if (handler == null)
			{
				newChoice = default(T);
				return false;
			}

			if (IsEmpty)
			{
				newChoice = currentChoice;
				return true;
			}

			return handler(currentChoice, AvailableValues, out newChoice) && IsValueValid(newChoice);
		}
	}
}
