/*
 * Abstract base for stored player records; it satisfies the type constraint on SaveUserData and
 * GetUserData.
 */
#region SecureData
public abstract class SecureData{
    
    public int dataVersion;
}
#endregion
