/*
 * Plain data record of one user's identifiers across login services, plus device strings.
 */
using System.Collections.Generic;

public class Account{
    public string projectId;
    public string uid;
    public string facebookId;
    public string firebaseId;
    public string wxOpenId;
    public string wxSessionKey;
    public string wxUnionId;
    
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public List<string> devices = new List<string>();
}
