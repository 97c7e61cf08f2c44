// Stand-in for the product's back-end web API: this file keeps its records in memory.
using System.Security.Cryptography;
using System.Text.Json;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Dto.Sessions;
using BeldeBex.Common.Dto.SoftwareUpdates;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.ApiServer;

/// <summary>
/// A build from the data file with the packages it made.
/// </summary>
public class BuildRecord : SoftwareBuildDto
{
    public List<SoftwareBuildArtifactDto> Artifacts { get; set; } = [];
}

/// <summary>
/// All records of the stand-in, loaded from the data file at start; fields derived from other records
/// are filled in by Enrich before a record is answered.
/// </summary>
public class Store
{
    public List<UserDto> Users { get; set; } = [];
    public List<CompanyOwnerDto> CompanyOwners { get; set; } = [];
    public List<CompanyDto> Companies { get; set; } = [];
    public List<CarWashDto> CarWashes { get; set; } = [];
    public List<CarWashAdministratorDto> CarWashAdministrators { get; set; } = [];
    public List<PostDto> Posts { get; set; } = [];
    public List<LoyaltyGroupDto> LoyaltyGroups { get; set; } = [];
    public List<CustomerDto> Customers { get; set; } = [];
    public List<DailyDiscountProgramDto> DailyDiscountPrograms { get; set; } = [];
    public List<DailyBonuseProgramDto> DailyBonusePrograms { get; set; } = [];
    public List<SessionDto> Sessions { get; set; } = [];
    public List<BalanceRefillDto> BalanceRefills { get; set; } = [];
    public List<PurchaseDto> Purchases { get; set; } = [];
    public List<EncashEventDto> EncashEvents { get; set; } = [];
    public List<BuildRecord> Builds { get; set; } = [];
    public List<PostSoftwareUpdateDto> PostSoftwareUpdates { get; set; } = [];

    /// <summary>
    /// What each post last reported: its status time and the installed build and package.
    /// </summary>
    public Dictionary<Guid, PostSystemDataDto> PostReports { get; } = [];

    public Dictionary<Guid, string> Passwords { get; } = [];
    public Dictionary<string, DateTime> Jwts { get; } = [];
    public Dictionary<Guid, Guid> RefreshTokens { get; } = [];

    /// <summary>
    /// Sessions the mini app has opened and not yet started.
    /// </summary>
    public Dictionary<Guid, SessionDto> OpenSessions { get; } = [];

    public readonly object Lock = new();

    public static Store Load(string path)
    {
        var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
        foreach (var post in store.Posts)
            store.Report(post);
        return store;
    }

    /// <summary>
    /// The configured account: the way in.
    /// </summary>
    public void AddAccount(string userName, string password, string firstName, string lastName, UserRole role)
    {
        var user = new UserDto
        {
            Id = Guid.NewGuid(), CreatedAt = DateTime.Now, UserName = userName, FirstName = firstName, LastName = lastName, Role = role
        };
        Users.Add(user);
        Passwords[user.Id] = password;
    }

    public TokenDto Issue(UserDto user, TimeSpan lifetime)
    {
        var token = new TokenDto
        {
            Jwt = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)), Expires = DateTime.Now + lifetime,
            RefreshTokenId = Guid.NewGuid(), User = user
        };
        Jwts[token.Jwt] = token.Expires;
        RefreshTokens[token.RefreshTokenId] = user.Id;
        return token;
    }

    /// <summary>
    /// The last report of every post; a post that has not reported yet reports now.
    /// </summary>
    public IEnumerable<PostSystemDataDto> Reports()
        => Posts.OrderBy(p => p.CreatedAt).Select(p =>
        {
            if (!PostReports.TryGetValue(p.Id, out var report))
                return Report(p);
            report.Name = p.Name;
            report.CarWashId = p.CarWashId;
            return report;
        }).ToList();

    /// <summary>
    /// The post reports again now, keeping what it has installed.
    /// </summary>
    public PostSystemDataDto Report(PostDto post)
    {
        var report = PostReports.GetValueOrDefault(post.Id) ?? new PostSystemDataDto { Id = post.Id };
        report.CarWashId = post.CarWashId;
        report.Name = post.Name;
        report.ReceivedAt = DateTime.Now;
        return PostReports[post.Id] = report;
    }

    public object Enrich(object item)
    {
        switch (item)
        {
            case CompanyDto company:
                company.OwnerName = CompanyOwners.FirstOrDefault(o => o.Id == company.OwnerId)?.Name ?? "";
                var customers = Customers.Where(c => c.CompanyId == company.Id).ToList();
                company.NumberOfCustomers = customers.Count;
                company.CustomersBalance = customers.Sum(c => c.Sum);
                company.CustomersBonuses = customers.Sum(c => c.Bonuses);
                break;
            case CompanyOwnerDto owner:
                owner.User = Users.FirstOrDefault(u => u.Id == owner.UserId) ?? new UserDto();
                break;
            case CarWashDto carWash:
                carWash.CompanyName = Companies.FirstOrDefault(c => c.Id == carWash.CompanyId)?.CompanyName ?? "";
                break;
            case CustomerDto customer:
                customer.User = Users.FirstOrDefault(u => u.Id == customer.UserId) ?? new UserDto();
                customer.LoyaltyGroupName = LoyaltyGroups.FirstOrDefault(g => g.Id == customer.LoyaltyGroupId)?.Name ?? "";
                break;
            case CarWashAdministratorDto administrator:
                administrator.User = Users.FirstOrDefault(u => u.Id == administrator.UserId) ?? new UserDto();
                break;
            case DailyLoyaltyProgramDtoBase program:
                program.IsDefaultGroup = program.LoyaltyGroupId is null;
                break;
            case SessionDto session:
                var user = Users.FirstOrDefault(u => u.Id == Customers.FirstOrDefault(c => c.Id == session.CustomerId)?.UserId);
                session.CustomerName = user is null ? "" : $"{user.FirstName} {user.LastName}";
                session.PostName = Posts.FirstOrDefault(p => p.Id == session.PostId)?.Name ?? "";
                session.RefillsSum = BalanceRefills.Where(r => r.SessionId == session.Id).Sum(r => r.Sum);
                session.PurchasesSum = Purchases.Where(p => p.SessionId == session.Id).Sum(p => p.Sum);
                session.Duration = (session.ClosedAt ?? DateTime.Now) - session.CreatedAt;
                break;
            case EncashEventDto encashEvent:
                var encashPost = Posts.FirstOrDefault(p => p.Id == encashEvent.PostId);
                encashEvent.PostName = encashPost?.Name ?? "";
                encashEvent.UtcOffset = CarWashes.FirstOrDefault(w => w.Id == encashPost?.CarWashId)?.UtcOffset ?? TimeSpan.Zero;
                break;
        }
        return item;
    }
}
