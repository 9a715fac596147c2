using System.Collections.Generic;

/// <summary>
/// 身份说明: informations holds one entry per Job, in the order of the Job enum.
/// </summary>
public class JobInformationConfig
{
    public List<JoboInfor> informations = new List<JoboInfor>();

    public class JoboInfor
    {
        public string res;
        public string name;
        public string target;
        public string skill;
    }
}
