/// <summary>
/// Global callback type that receives a single integer result.
/// </summary>
public delegate void ConfirmationResultCallback (int result);
