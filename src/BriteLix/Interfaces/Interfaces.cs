/*
 * Defines the data-contract types that the service exchanges: operation filters, domain and DC
 * descriptions, user roles, delegations, search requests and results, statistics, notifications
 * and workflow status. Most types are plain property bags, and only members marked DataMember take
 * part in data-contract serialization. UserRole, SystemDelegation, SearchInStringResult,
 * StatisticBlock and Status override Equals and GetHashCode. The first four of these route their
 * == operators through Equals with explicit null handling. UserRole and SystemDelegation hash a
 * lowercased login, and Status hashes only its edit status because its approval status can act as
 * a wildcard. OperationStatusFilter builds its text summary through FilterImpl helpers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using BriteLix.Tools;

namespace BriteLix.Interfaces
{
  /// <summary>
  /// Criteria for querying operations, plus an optional sort field and direction. The date bounds
  /// are kept as strings and are only passed on to FilterImpl for display here.
  /// </summary>
  [DataContract]
  public class OperationStatusFilter
  {
    [DataMember] public string MinDateTime { get; set; }
    [DataMember] public string MaxDateTime { get; set; }
    [DataMember] public CMGPIOperationType[] Actions { get; set; }
    [DataMember] public string ObjectName { get; set; }
    [DataMember] public string[] Locations { get; set; }
    [DataMember] public PossibleOperationStates[] PossibleStatuses { get; set; }
    [DataMember] public string User { get; set; }
    [DataMember] public string AssociatedUser { get; set; }
    [DataMember] public string Version { get; set; }
    [DataMember] public string EditorComment { get; set; }
    [DataMember] public string Severity { get; set; }
    [DataMember] public string ChangeTicketNumber { get; set; }
    [DataMember] public string Editor { get; set; }
    [DataMember] public string Approver { get; set; }

    [DataMember] public string FieldToSort { get; set; }
    [DataMember] public bool? SortAscending { get; set; }

    /// <summary>
    /// Builds a one-line summary by appending each criterion in a fixed order, so the text always
    /// reads date range, then arrays, then strings, then sort. AssociatedUser is not one of the
    /// appended criteria.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("OperationStatusFilter");
      if (null == this)
      {
        sb.Append(" is null");
        return sb.ToString();
      }
      // The bracketed range appears when at least one bound is non-blank. If only MinDateTime is
      // set, the text is still " [" + min + "-" + whatever FilterImpl writes for the blank max +
      // "]".
      if (!string.IsNullOrWhiteSpace(MinDateTime) || !string.IsNullOrWhiteSpace(MaxDateTime))
      {
        sb.Append(" [");
        FilterImpl.BuildStringForDate(sb, MinDateTime);
        sb.Append("-");
        FilterImpl.BuildStringForDate(sb, MaxDateTime);
        sb.Append("]");
      }

      // Each FilterImpl helper receives the shared builder and a label, so reordering these calls
      // changes the order of fields in the output.
      FilterImpl.BuildStringForArray(sb, Actions, "Actions");
      FilterImpl.BuildStringForString(sb, ObjectName, "ObjectName");
      FilterImpl.BuildStringForArray(sb, Locations, "Locations");
      FilterImpl.BuildStringForArray(sb, PossibleStatuses, "PossibleOperationStates");
      FilterImpl.BuildStringForString(sb, User, "User");
      FilterImpl.BuildStringForString(sb, Version, "Version");
      FilterImpl.BuildStringForString(sb, EditorComment, "EditorComment");
      FilterImpl.BuildStringForString(sb, Severity, "Severity");
      FilterImpl.BuildStringForString(sb, ChangeTicketNumber, "ChangeTicketNumber");
      FilterImpl.BuildStringForString(sb, Editor, "Editor");
      FilterImpl.BuildStringForString(sb, Approver, "Approver");

      FilterImpl.BuildStringForString(sb, FieldToSort, "FieldToSort");
      // The sort direction is only meaningful next to a sort field, so it is printed only when
      // FieldToSort is non-blank. An unset nullable prints the literal "null", and a set one
      // prints True or False.
      if (!string.IsNullOrWhiteSpace(FieldToSort))
      {
        sb.Append(" SortAscending: ");
        if (SortAscending == null)
          sb.Append("null");
        if (SortAscending != null)
          sb.Append(SortAscending.Value.ToString());
      }

      return sb.ToString();
    }
  };

  [DataContract]
  public class DomainDescription
  {
    [DataMember]
    public string FQDN { get; set; }
    [DataMember]
    public string ForestRoot { get; set; }

    /// <summary>
    /// Computed on every read from FQDN rather than stored. It carries no DataMember, so it is not
    /// serialized and is rebuilt from FQDN on the receiving side.
    /// </summary>
    public DomainName Name
    {
      get
      {
        return DomainName.CreateFromFullyQualifiedDomainName(FQDN);
      }
    }
  }

  [DataContract]
  public class DomainFQDN
  {
    [DataMember]
    public string FQDN { get; set; }
  }

  [DataContract]
  public class AppRegistrationMaterial
  {
    [DataMember]
    public string PrimaryDomain { get; set; }
    [DataMember]
    public string TenantId { get; set; }
    [DataMember]
    public string AppId { get; set; }
    [DataMember]
    public string SecretId { get; set; }
    [DataMember]
    public string SecretValue { get; set; }
    [DataMember]
    public string ExpirationDate { get; set; }
    /// <summary>
    /// Joins tenant, primary domain, app id, secret id and expiration date with single spaces.
    /// SecretValue is not among the joined fields. Null fields become empty strings under
    /// concatenation, which leaves doubled spaces.
    /// </summary>
    public override string ToString()
    {
      return TenantId + " " + PrimaryDomain + " " + AppId + " " + SecretId + " " + ExpirationDate;
    }
  }

  [DataContract]
  public class DCDescription
  {
    [DataMember]
    public string FQDN { get; set; }
    [DataMember]
    public bool IsPDC { get; set; }
  }

  [DataContract]
  public class AsyncOperationResult
  {
    [DataMember]
    public Guid RequestID { get; set; }
  }

  [DataContract]
  public class UserCredentials
  {
    [DataMember]
    public string Login { get; set; }
    [DataMember]
    public string Password { get; set; }
  }

  [DataContract]
  public class UserContext
  {
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string[] Roles { get; set; }
    [DataMember]
    public AuthenticationProvider Provider { get; set; }
    /// <summary>
    /// RolesHash and ID carry no DataMember, so they are not part of the serialized contract and
    /// keep their defaults after deserialization unless set in code.
    /// </summary>
    public HashSet<Roles> RolesHash { get; set; }
    public Guid ID { get; set; }
    /// <summary>
    /// Prints ID, Name, Provider and the comma-joined Roles. string.Join throws
    /// ArgumentNullException when Roles is null.
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0} {1} {2} {3}", ID, Name, Provider, string.Join(",", this.Roles));
    }
  }

  [DataContract]
  public class UserRole
  {
    [DataMember]
    public string Login { get; set; }
    [DataMember]
    public string Role { get; set; }
    [DataMember]
    public AuthenticationProvider Provider { get; set; }

    /// <summary>
    /// Login and Role match ignoring case, and Provider must match exactly. For example, login
    /// "svc" with role "Editor" equals "SVC" with "editor" under the same provider. Any other
    /// object type falls back to reference equality.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj is UserRole other)
        return string.Compare(Login, other.Login, true) == 0 && string.Compare(Role, other.Role, true) == 0 && Provider == other.Provider;
      return base.Equals(obj);
    }

    /// <summary>
    /// Lowercases Login and Role so that instances equal under the case-insensitive Equals produce
    /// the same hash. It throws NullReferenceException if either string is null.
    /// </summary>
    public override int GetHashCode()
    {
      return Login.ToLower().GetHashCode() ^ Role.ToLower().GetHashCode() ^ Provider.GetHashCode();
    }

    public override string ToString()
    {
      // Output order is Login, then Provider, then Role, which differs from the property order.
      return string.Format($"{Login} {Provider} {Role}");
    }

    /// <summary>
    /// Two nulls are equal. A null left and a non-null right are unequal. Otherwise Equals decides,
    /// and Equals returns false for a null right operand because the type test fails and reference
    /// equality with null is false.
    /// </summary>
    public static bool operator ==(UserRole left,UserRole right)
    {
      return ((object)left != null && left.Equals(right)) || ((object)left == null && (object)right == null);
    }

    public static bool operator !=(UserRole left, UserRole right)
    {
      return !(left == right);
    }
  }

  [DataContract]
  public class IssueDescription
  {
    [DataMember]
    public string type { get; set; }
    [DataMember]
    public string title { get; set; }
    [DataMember]
    public HttpStatusCode status { get; set; }
    [DataMember]
    public string detail { get; set; }
  }

  [DataContract]
  public class OperationResult
  {
    [DataMember]
    public PossibleOperationStates FinalState { get; set; }
    [DataMember]
    public string Description { get; set; }
  }

  [DataContract]
  public class OperationDescription
  {
    [DataMember]
    public CMGPIOperationType OperationType { get; set; }
    [DataMember]
    public Guid RequestID { get; set; }
    [DataMember]
    public string Initiator { get; set; }
    [DataMember]
    public PossibleOperationStates CurrentState { get; set; }
  }

  [DataContract]
  public class DeploymentPlan
  {
    [DataMember]
    public string Date { get; set; }
    [DataMember]
    public bool AutoRevert { get; set; }
  }

  [DataContract]
  public class LongOperationState
  {
    [DataMember]
    public bool IsFinished { get; set; }
  }

  [DataContract]
  public class WMIFilter
  {
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string Path { get; set; }
  }

  /// <summary>
  /// Carries a backup blob and accumulated warnings. It has no DataContract attributes.
  /// </summary>
  public class TakeControlResult
  {
    public byte[] Backup { get; set; }
    public string[] Warnings { get; set; }
    /// <summary>
    /// The first call creates a one-element array. Later calls copy into a list, append and copy
    /// back, so each call allocates a new array one element longer while keeping earlier warnings
    /// in insertion order.
    /// </summary>
    public void AppendWarning(string s)
    {
      if (Warnings == null)
      {
        Warnings = new string[] { s };
      }
      else
      {
        List<string> lst = Warnings.ToList();
        lst.Add(s);
        Warnings = lst.ToArray();
      }
    }
  }

  [DataContract]
  public class LicenseStatus
  {
    [DataMember]
    public PossibleLicenseStatuses Status { get; set; }
    [DataMember]
    public string Description { get; set; }

    /// <summary>
    /// Adds the description in parentheses only when it is non-blank. For example, a status with
    /// description "x" prints "Status (x)", and a whitespace-only description prints just the
    /// status name.
    /// </summary>
    public override string ToString()
    {
      if (!string.IsNullOrWhiteSpace(Description))
        return $"{Status} ({Description})";
      return Status.ToString();
    }
  }

  [DataContract]
  public class LicenseData
  {
    [DataMember]
    public LicenseStatus LicenseStatus { get; set; }
    [DataMember]
    public LicenseMode Mode { get; set; }
    [DataMember]
    public string Customer { get; set; }
    [DataMember]
    public string Contact { get; set; }
    [DataMember]
    public int TimeLimit { get; set; }
    [DataMember]
    public string TimeRemaining { get; set; }
    [DataMember]
    public string ExpirationDate { get; set; }
    [DataMember]
    public int ComputersCount { get; set; }
  }

  [DataContract]
  public class GPOSettingDescription
  {
    [DataMember]
    public string Scope { get; set; }
    [DataMember]
    public string PolicyPath { get; set; }
    [DataMember]
    public string PolicySettingName { get; set; }
  }

  [DataContract]
  public class IntuneSettingDescription
  {
    [DataMember]
    public string Id { get; set; }
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string Description { get; set; }
  }

  [DataContract]
  public class DataItem
  {
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string Value { get; set; }
  }

  [DataContract]
  public class MigrationData
  {
    [DataMember]
    public string SettingsCatalogDistinguishedName { get; set; }
    [DataMember]
    public string IntuneSettingId { get; set; }
    [DataMember]
    public DataItem[] Data { get; set; }
  }


  /*========================== Control ==========================*/
  [DataContract]
  public class ControlledItemUserRole
  {
    [DataMember]
    public string DistinguishedName { get; set; }
    [DataMember]
    public UserRole ItemUserRole { get; set; }
  }

  [DataContract]
  public class ControlledItemDelegations
  {
    [DataMember]
    public string DistinguishedName { get; set; }
    [DataMember]
    public UserRole[] Delegations { get; set; }
  }

  /*========================== SystemDelegation ==========================*/
  [DataContract]
  public class SystemDelegation
  {
    [DataMember]
    public string Login { get; set; }
    [DataMember]
    public GPOPermissions Permission { get; set; }
    [DataMember]
    public bool IsInherited { get; set; }
    [DataMember]
    public bool IsDenied { get; set; }
    [DataMember]
    public bool Inheritable { get; set; }

    /// <summary>
    /// Compares only the logins, through the EqualToCaseInsensitive extension, and ignores every
    /// permission flag. It throws NullReferenceException when Login is null or when other is null.
    /// </summary>
    public bool SameUser(SystemDelegation other)
    {
      return Login.EqualToCaseInsensitive(other.Login);
    }

    // override object.Equals
    public override bool Equals(object obj)
    {
      // Two delegations are equal only when the logins match under SameUser and all four of
      // Permission, IsInherited, IsDenied and Inheritable are identical. A non-SystemDelegation
      // argument falls back to reference equality.
      if (obj is SystemDelegation other)
      {
        return (SameUser(other) &&
          Permission == other.Permission &&
          IsInherited == other.IsInherited &&
          IsDenied == other.IsDenied &&
          Inheritable == other.Inheritable);
      }
      return base.Equals(obj);
    }

    // override object.GetHashCode
    public override int GetHashCode()
    {
      // XORs the hashes of the lowercased login and the four other members, so logins differing
      // only in letter case contribute the same value. It throws when Login is null.
      return Login.ToLower().GetHashCode() ^ Permission.GetHashCode() ^ IsInherited.GetHashCode() ^ IsDenied.GetHashCode() ^ Inheritable.GetHashCode();
    }
    public override string ToString()
    {
      return $"{Login} {Permission} {IsInherited} {IsDenied} {Inheritable}";
    }

    /// <summary>
    /// When d1 is non-null, Equals decides, and a null d2 then yields false. When d1 is null, the
    /// result is true only if d2 is also null.
    /// </summary>
    public static bool operator ==(SystemDelegation d1, SystemDelegation d2)
    {
      if ((object)d1 != null)
        return d1.Equals(d2);
      else
        return ((object)d2 == null);
    }

    public static bool operator !=(SystemDelegation d1, SystemDelegation d2)
    {
      return !(d1==d2);
    }

    /// <summary>
    /// Set-style comparison: every left item must have an equal item on the right and vice versa,
    /// ignoring order and duplicate counts. For example, {A, A} versus {A} is true, {} versus {} is
    /// true, and {} versus {A} is false. The cost is proportional to the product of the two sizes,
    /// and a null sequence throws ArgumentNullException from LINQ.
    /// </summary>
    public static bool AreEquivalent(IEnumerable<SystemDelegation> delegationsLeft, IEnumerable<SystemDelegation> delegationsRight)
    {
      return delegationsLeft.All(l => delegationsRight.Any(r => l == r)) && delegationsRight.All(r => delegationsLeft.Any(l => l == r));
    }
  }

  /*
   * When we receive this data from CMGPIService through REST, it is not exactly IEnumerable<SystemDelegation>, we'd like to also get information in that.
   */
  [DataContract]
  public class SystemDelegations
  {
    [DataMember]
    public bool IsFinished { get; set; }
    [DataMember]
    public SystemDelegation[] Delegations { get; set; }
  }

  /*========================== RegisteredObjectCurrentState ==========================*/
  public class RegisteredObjectCurrentState
  {
    [DataMember]
    public string DistinguishedName { get; set; }
    [DataMember]
    public OperationDescription OperationInProgress { get; set; }
    [DataMember]
    public string LastUpdated { get; set; }
    [DataMember]
    public OperationResult LastOperationResult { get; set; }
    [DataMember]
    public RegisteredObject.State ObjectState { get; set; }
  }

  /*========================== SAML ==========================*/
  [DataContract]
  public class SamlResponse
  {
    [DataMember]
    public string idToken { get; set; }
  }

  /*========================== SearchInSettings ==========================*/
  [DataContract]
  public class SearchFilter
  {
    /// <summary>
    /// Comparison modes applied to Pattern.
    /// </summary>
    public enum Operators
    {
      Equals,
      DoesNotEqual,
      Contains,
      DoesNotContain,
      StartsWith
    }
    /// <summary>
    /// Parts of a setting that the pattern is matched against.
    /// </summary>
    public enum Places
    {
      Everywhere,
      SettingPath,
      SettingValue
    }
    [DataMember]
    public RegisteredObject.AvailableTypes[] ObjectTypes { get; set; }
    [DataMember]
    public string Pattern { get; set; }
    [DataMember]
    public Operators Operator { get; set; }
    [DataMember]
    public Places Place { get; set; }
    /// <summary>
    /// Prints operator, quoted pattern, comma-joined object types and place. For example, Contains
    /// with pattern abc and place SettingPath prints Contains "abc", then the types, then
    /// SettingPath.
    /// </summary>
    public override string ToString()
    {
      return $"{Operator} \"{Pattern}\" {string.Join(",", ObjectTypes)} {Place}";
    }
  }

  [DataContract]
  public class SearchInStringResult
  {
    [DataMember]
    public string Data { get; set; }
    [DataMember]
    public int StartPos { get; set; }
    [DataMember]
    public int EndPos { get; set; }

    /// <summary>
    /// Equal when Data matches by ordinal string comparison and both positions match. Any other
    /// type falls back to reference equality.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (this != null && obj is SearchInStringResult)
      {
        SearchInStringResult r = (SearchInStringResult)obj;
        return Data == r.Data && StartPos == r.StartPos && EndPos == r.EndPos;
      }
      return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      // Throws NullReferenceException when Data is null, even though Equals accepts two null Data
      // values as equal.
      return Data.GetHashCode() ^ StartPos.GetHashCode() ^ EndPos.GetHashCode();
    }
  }

  [DataContract]
  public class SearchResultItem
  {
    [DataMember]
    public RegisteredObject.AvailableTypes ObjectType { get; set; }
    [DataMember]
    public string DomainFQDN { get; set; }
    [DataMember]
    public string ObjectDistinguishedName { get; set; }
    [DataMember]
    public string ObjectDisplayName { get; set; }
    [DataMember]
    public SearchInStringResult SettingPath { get; set; }
    [DataMember]
    public SearchInStringResult SettingValue { get; set; }
  }

  [DataContract]
  public class SearchResults
  {
    [DataMember]
    public bool IsFinished { get; set; }
    /*
     *  we return array instead of IEnumerable rather because WCF serialization does not allow IEnumerable.
     */
    [DataMember]
    public SearchResultItem[] Items { get; set; }
    [DataMember]
    public int OverallCount { get; set; }
    [DataMember]
    public int Processed { get; set; }
    [DataMember]
    public string LastObjectProcessed { get; set; }
  }

  /*========================== SettingsManagementService ==========================*/
  [DataContract]
  public class SMTPSettings
  {
    [DataMember]
    public string Server { get; set; }
    [DataMember]
    public string Port { get; set; }
    [DataMember]
    public string FromAddress { get; set; }
    [DataMember]
    public bool UseAuthentication { get; set; }
    [DataMember]
    public string User { get; set; }
    [DataMember]
    public string Password { get; set; }
    [DataMember]
    public bool UseSSL { get; set; }
  }

  [DataContract]
  public class Setting
  {
    [DataMember]
    public string Id { get; set; }
    [DataMember]
    public string Value { get; set; }
  }

  /*========================== Statistics ==========================*/
  [DataContract]
  public class StatisticBlock
  {
    [DataMember]
    public int Delegated { get; set; }

    [DataMember]
    public int ChangedLastWeek { get; set; }

    [DataMember]
    public int Total { get; set; }

    [DataMember]
    public int Approved { get; set; }

    [DataMember]
    public int Rejected { get; set; }

    [DataMember]
    public int Deployed { get; set; }

    [DataMember]
    public int ScheduledToDeploy { get; set; }

    [DataMember]
    public int WaitingForApproval { get; set; }

    [DataMember]
    public int OverdueForApproval { get; set; }

    [DataMember]
    public int WaitingForDeployment { get; set; }

    [DataMember]
    public int CheckedOut { get; set; }

    /// <summary>
    /// The eleven counters are printed space-separated in declaration order, without labels, so the
    /// meaning of each value depends on its position.
    /// </summary>
    public override string ToString()
    {
      return $"{Delegated} {ChangedLastWeek} {Total} {Approved} {Rejected} {Deployed} {ScheduledToDeploy} {WaitingForApproval} {OverdueForApproval} {WaitingForDeployment} {CheckedOut}";
    }

    /// <summary>
    /// Value equality over all eleven counters. A non-StatisticBlock argument falls back to
    /// reference equality.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj is StatisticBlock)
      {
        StatisticBlock r = (StatisticBlock)obj;
        return Delegated == r.Delegated &&
          ChangedLastWeek == r.ChangedLastWeek &&
          Total == r.Total &&
          Approved == r.Approved &&
          Rejected == r.Rejected &&
          Deployed == r.Deployed &&
          ScheduledToDeploy == r.ScheduledToDeploy &&
          WaitingForApproval == r.WaitingForApproval &&
          OverdueForApproval == r.OverdueForApproval &&
          WaitingForDeployment == r.WaitingForDeployment &&
          CheckedOut == r.CheckedOut;
      }
      return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      // XOR of every counter, so blocks that are equal under Equals always produce the same hash.
      return Delegated.GetHashCode() ^
        ChangedLastWeek.GetHashCode() ^
        Total.GetHashCode() ^
        Approved.GetHashCode() ^
        Rejected.GetHashCode() ^
        Deployed.GetHashCode() ^
        ScheduledToDeploy.GetHashCode() ^
        WaitingForApproval.GetHashCode() ^
        OverdueForApproval.GetHashCode() ^
        WaitingForDeployment.GetHashCode() ^
        CheckedOut.GetHashCode();
    }

    public static bool operator ==(StatisticBlock left, StatisticBlock right)
    {
      // True when both operands are null. Otherwise a non-null left delegates to Equals, and a
      // null left with a non-null right is false.
      return ((object)left == null && (object)right == null) || ((object)left != null && left.Equals(right));
    }
    public static bool operator !=(StatisticBlock left, StatisticBlock right)
    {
      return !(left == right);
    }

  }

  [DataContract]
  public class Statistic
  {
    [DataMember]
    public StatisticBlock GPOs { get; set; }
    [DataMember]
    public StatisticBlock Containers { get; set; }
    [DataMember]
    public StatisticBlock IntuneProfiles { get; set; }
  }

  [DataContract]
  public class DataCounter
  {
    [DataMember]
    public int Total { get; set; }
  }

  /*========================== Notification* ==========================*/
  [DataContract]
  public class Notification
  {
    /// <summary>
    /// Not a DataMember, so the ID does not travel with serialized notifications.
    /// </summary>
    public Guid ID { get; set; }
    [DataMember]
    public LevelKind Level { get; set; }
    [DataMember]
    public string Text { get; set; }

    public enum LevelKind
    {
      Info,
      Warning,
      Error
    }
  }

  /*========================== UserContexts ==========================*/
  [DataContract]
  public class UserContexts
  {
    [DataMember]
    public bool IsFinished { get; set; }
    [DataMember]
    public UserContext[] Contexts { get; set; }
  }

  /*========================== Workflow ==========================*/
  [DataContract]
  public class Status
  {
    /// <summary>
    /// Shared by all instances and read by InWork. Only InProduction and Deleted count as terminal
    /// edit statuses.
    /// </summary>
    public static readonly HashSet<WorkflowEditStatus> EndStatuses = new HashSet<WorkflowEditStatus>() { WorkflowEditStatus.InProduction, WorkflowEditStatus.Deleted };


    [DataMember]
    public WorkflowEditStatus EditStatus { get; set; }
    [DataMember]
    public WorkflowApprovalStatus ApprovalStatus { get; set; }

    /// <summary>
    /// Sets both parts of the pair directly, with no validation of the combination.
    /// </summary>
    public Status(WorkflowEditStatus editStatus, WorkflowApprovalStatus approvalStatus)
    {
      EditStatus = editStatus;
      ApprovalStatus = approvalStatus;
    }

    public override bool Equals(object obj)
    {
      // EditStatus must match exactly, while an approval status of Any on either side matches
      // every approval status. This makes equality non-transitive: (E, Any) equals both (E, P) and
      // (E, Q), yet (E, P) does not equal (E, Q).
      if (obj is Status other)
        return EditStatus == other.EditStatus && (ApprovalStatus == other.ApprovalStatus || ApprovalStatus == WorkflowApprovalStatus.Any || other.ApprovalStatus == WorkflowApprovalStatus.Any);
      return base.Equals(obj);
    }

    public override int GetHashCode()
    {
      // Only EditStatus is hashed, because Any equals every approval status. Including the
      // approval status would give equal objects different hashes and break dictionary and set
      // lookups.
      return EditStatus.GetHashCode();
    }

    public override string ToString()
    {
      // Formats the pair as EditStatus/ApprovalStatus using enum names.
      return $"{EditStatus}/{ApprovalStatus}";
    }
    public static bool operator ==(Status status1, Status status2)
    {
      // A non-null left defers to the wildcard-aware Equals. A null left equals only a null right.
      if ((object)status1 != null)
        return status1.Equals(status2);
      else
        return ((object)status2 == null);
    }

    public static bool operator !=(Status status1, Status status2)
    {
      return !(status1 == status2);
    }

    public bool InWork()
    {
      // True for every edit status outside EndStatuses, meaning the object has not reached
      // production or deletion.
      return !EndStatuses.Contains(EditStatus);
    }

  }

  [DataContract]
  public class NewGPODescription
  {
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string Domain { get; set; }
    [DataMember]
    public string TemplateDN { get; set; }

    [DataMember]
    public bool Checkout { get; set; }
  }
}
