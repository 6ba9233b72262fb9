/// <summary>
/// Plain fields describing one role, including its deletion flag and time.
/// </summary>
public class RoleInfo
{
    public int RoleIndex;		    		    
    public int RoleFlag;				
    public string RoleName;		
    public string RoleParams;	
    public bool Deleted;           
    public double DeleteTime;       
    public long RoleGuid;
}
