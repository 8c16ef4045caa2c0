using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class AwsSignedUrl : MonoBehaviour
{
    [SerializeField]
    private string timeUnit = "seconds"; // Policy Duration Unit
    [SerializeField]
    private string timeNumber = "600";   // Policy Duration Time

    [SerializeField]
    private string cannedPolicyTemplate =@"{""Statement"":[{""Resource"":""RESOURCE"",""Condition"":{""DateLessThan"":{""AWS:EpochTime"":EXPIRES}}}]}";
    [SerializeField]
    private string priKeyXML = string.Empty;
    [SerializeField]
    private string priKeyId = string.Empty;

    /// <summary>
    /// These URLs are returned unsigned. Signing happens only through SignURL.
    /// </summary>
    public string GetImageUrl(string TID)
    {
        if (DebugManager.Instance.IsTestServerData())
        {
            return string.Format(LowPolySDKConstant.Instance.TEST_AWS_IMAGE_URL, TID);
        }
        return string.Format(LowPolySDKConstant.Instance.AWS_IMAGE_URL, TID);
    }

    public string GetVersionUrl()
    {
        if (DebugManager.Instance.IsTestServerData())
        {
            return LowPolySDKConstant.Instance.TEST_AWS_RANK_URL;
        }
        return LowPolySDKConstant.Instance.AWS_RANK_URL;
    }

    public string SignURL(string baseURL)
    {
        return CreateCannedPrivateURL(baseURL, timeUnit, timeNumber, cannedPolicyTemplate, priKeyXML, priKeyId);
    }

    // Create a signed private URL
    public string CreateCannedPrivateURL(string urlString, string durationUnits, string durationNumber, string policyTemplate, string privateKey, string privateKeyId)
    {
        TimeSpan duration = GetDuration(durationUnits, durationNumber);

        // The window starts now and ends now plus the duration. The IP argument does not appear in
        // the default template.
        string strPolicy = CreatePolicyStatement(policyTemplate, urlString, DateTime.Now, DateTime.Now.Add(duration), "0.0.0.0/0");

        // The caller gets this message text in place of a URL.
        if ("Error!" == strPolicy)
        {
            return "Invalid time frame.  Start time cannot be greater than end time.";
        }

        // copy int the expiration, it's needed for hte URL
        // Expires contains the number of seconds since the Unix epoch (Use January 1, 1970 as a base time)
        // http://msdn.microsoft.com/en-us/library/system.datetime.aspx
        // http://msdn.microsoft.com/en-us/library/8kb3ddd4.aspx
        string strExpires = CopyExpirationTimeFromPolicy(strPolicy);

        // The signature covers exactly these bytes. Any change to the policy text after this point
        // would not match the signature.
        byte[] bufPolicy = Encoding.ASCII.GetBytes(strPolicy);

        using (SHA1CryptoServiceProvider SHA1 = new SHA1CryptoServiceProvider())
        {
            bufPolicy = SHA1.ComputeHash(bufPolicy);

            using RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
            RSA.FromXmlString(privateKey);
            RSAPKCS1SignatureFormatter RSAFormatter = new RSAPKCS1SignatureFormatter(RSA);
            RSAFormatter.SetHashAlgorithm("SHA1");

            byte[] signedPolicyHash = RSAFormatter.CreateSignature(bufPolicy);

            // To make the signed policy URL safe make the substitutions
            string b64SignedPolicy = ToUrlSafeBase64String(signedPolicyHash);

            // concatenate these together into a full URL with parameters
            string fullUrl = urlString + "?Expires=" + strExpires + "&Signature=" + b64SignedPolicy + "&Key-Pair-Id=" + privateKeyId;

            return fullUrl;
        }
    }

    // Amazon requires the signed policy being URL friendly by making the following substitutions
    // Replace + = - and _ = =
    // Replace / with ~
    private string ToUrlSafeBase64String(byte[] bytes)
    {
        // Example: "ab+/==" becomes "ab-~__".
        return Convert.ToBase64String(bytes)
            .Replace('+', '-')
            .Replace('=', '_')
            .Replace('/', '~');
    }

    // Parse the span to get the proper time span
    private TimeSpan GetDuration(string units, string numUnits)
    {
        TimeSpan t;
        
        t = new TimeSpan();
        
        // Units match case-sensitively. An unknown unit leaves a zero duration, so the policy
        // expires at the moment it is signed.
        switch (units)
        {
            case "seconds":
                t = new TimeSpan(0, 0, 0, int.Parse(numUnits));
                break;
        
            case "minutes":
                t = new TimeSpan(0, 0, int.Parse(numUnits), 0);
                break;
        
            case "hours":
                t = new TimeSpan(0, int.Parse(numUnits), 0, 0);
                break;
        
            case "days":
                t = new TimeSpan(int.Parse(numUnits), 0, 0, 0);
                break;
        
            default:
                Console.WriteLine("Invalid time units; use seconds, minutes, hours, or days");
                break;
        }
        
        return t;
    }

    // Read in the policy statement and replace the resource, start time, end time, and IP
    private string CreatePolicyStatement(string strPolicy, string resourceUrl, DateTime startTime, DateTime endTime, string ipAddress)
    {
        TimeSpan timeStartTimeSpan = (startTime - DateTime.Now);
        TimeSpan timeEndTimeSpan = (endTime - DateTime.Now);

        // Offsets from local Now are moved onto UtcNow, so the epoch seconds do not depend on the
        // device time zone. With 600 seconds and UtcNow at 1,000,000 seconds since the epoch, the
        // end is 1,000,600.
        TimeSpan timeStart = DateTime.UtcNow.Add(timeStartTimeSpan) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        TimeSpan timeEnd = DateTime.UtcNow.Add(timeEndTimeSpan) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // The casts drop fractional seconds.
        int intstarttime = (int)timeStart.TotalSeconds;
        int intendtime = (int)timeEnd.TotalSeconds;

        // Only true when the duration is negative.
        if (intstarttime > intendtime)
        {
            return "Error!";
        }
        // reference: http://msdn.microsoft.com/en-us/library/8kb3ddd4.aspx
        // Since our time needs to be since January 1, 1970 we need
        // to get the difference between a calculation based on 1/1/1970 and now

        // Replace variables in preconfigured policy statement
        strPolicy = strPolicy.Replace("RESOURCE", resourceUrl);
        strPolicy = strPolicy.Replace("START_TIME", intstarttime.ToString());
        strPolicy = strPolicy.Replace("END_TIME", intendtime.ToString());
        strPolicy = strPolicy.Replace("IP_ADDRESS", ipAddress);
        // Expires carries the same end time that is later copied into the URL.
        strPolicy = strPolicy.Replace("EXPIRES", intendtime.ToString());

        return strPolicy;
    }

    // Copy the expiration from the policy (we assign value to _expiration where we do our epoch time calcs
    public string CopyExpirationTimeFromPolicy(string policyStatement)
    {
        // Collects every digit after the first "EpochTime". This holds only while the expiry is
        // the sole number after it. For example, "EpochTime":1000600}}]} yields "1000600".
        int idktkelvin = policyStatement.IndexOf("EpochTime");


        string idktkelvin2 = policyStatement.Substring(idktkelvin + "EpochTime".Length);

        char[] ch = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        var r = from a in idktkelvin2
            where ch.ToList().Contains(a)
            select a;

        var b = new StringBuilder(20);

        foreach (var i in r.ToList())
        {
            b.Append(i);
        }

        return b.ToString();
    }
}
