// Stand-in for the product's back-end web API: its routes.
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using BeldeBex.Client.Extensions;
using BeldeBex.Common.CQRS.Auth;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.CQRS.Customers;
using BeldeBex.Common.CQRS.Posts;
using BeldeBex.Common.CQRS.Telegram;
using BeldeBex.Common.CQRS.UpdatePostSoftware;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Dto.Sessions;
using BeldeBex.Common.Dto.SoftwareUpdates;
using BeldeBex.Common.Dto.Users;
using BeldeBex.Common.Extensions;
using Cqrs = BeldeBex.Common.CQRS;

namespace BeldeBex.ApiServer;

public record IdBody(Guid Id);

public static class Api
{
    public static void MapAuthorization(this RouteGroupBuilder api, TimeSpan lifetime)
    {
        api.MapPost("/Authorization/SignIn", (SignInCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                var user = store.Users.FirstOrDefault(u => u.UserName == command.UserName);
                return user is not null && store.Passwords.GetValueOrDefault(user.Id) == command.Password
                    ? Results.Ok(store.Issue(user, lifetime))
                    : Results.Problem(statusCode: 401, detail: "Неверный логин или пароль");
            }
        });
        api.MapPost("/Authorization/Refresh", (RefreshJwtCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                var user = store.RefreshTokens.Remove(command.RefreshTokenId, out var userId)
                    ? store.Users.FirstOrDefault(u => u.Id == userId) : null;
                return user is null
                    ? Results.Problem(statusCode: 401, detail: "Сессия истекла")
                    : Results.Ok(store.Issue(user, lifetime));
            }
        });
        api.MapPost("/Authorization/SetPassword", (SetUserPasswordCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                if (Validate(command) is { } invalid)
                    return invalid;
                if (store.Users.All(u => u.Id != command.UserId))
                    return Results.Problem(statusCode: 404, detail: "Пользователь не найден");
                store.Passwords[command.UserId] = command.Password;
                return Results.Ok();
            }
        });
    }

    /// <summary>
    /// Every entity route wants the bearer token of a live sign-in.
    /// </summary>
    public static async ValueTask<object?> RequireToken(EndpointFilterInvocationContext context, EndpointFilterDelegate next)
    {
        var store = context.HttpContext.RequestServices.GetRequiredService<Store>();
        var header = context.HttpContext.Request.Headers.Authorization.ToString();
        bool isLive;
        lock (store.Lock)
            isLive = header.StartsWith("Bearer ") && store.Jwts.TryGetValue(header["Bearer ".Length..], out var expires) && expires > DateTime.Now;
        return isLive ? await next(context) : Results.Problem(statusCode: 401, detail: "Требуется вход");
    }

    public static void MapEntities(this RouteGroupBuilder api)
    {
        api.MapCollection<CompanyDto, Cqrs.Companies.GetQuery, Cqrs.Companies.CreateCommand, Cqrs.Companies.UpdateCommand>("Companies", s => s.Companies);
        api.MapCollection<CompanyOwnerDto, Cqrs.CompanyOwners.GetQuery, Cqrs.CompanyOwners.CreateCommand, Cqrs.CompanyOwners.UpdateCommand>("CompanyOwners", s => s.CompanyOwners);
        api.MapCollection<CarWashDto, Cqrs.CarWashes.GetQuery, Cqrs.CarWashes.CreateCommand, Cqrs.CarWashes.UpdateCommand>("CarWashes", s => s.CarWashes);
        api.MapCollection<CarWashAdministratorDto, Cqrs.CarWashAdministrators.GetQuery, Cqrs.CarWashAdministrators.CreateCommand, Cqrs.CarWashAdministrators.UpdateCommand>("CarWashAdministrators", s => s.CarWashAdministrators);
        api.MapCollection<PostDto, Cqrs.Posts.GetQuery, Cqrs.Posts.CreateCommand, Cqrs.Posts.UpdateCommand>("Posts", s => s.Posts);
        api.MapCollection<CustomerDto, Cqrs.Customers.GetQuery, Cqrs.Customers.CreateCommand, Cqrs.Customers.UpdateCommand>("Customers", s => s.Customers);
        api.MapCollection<LoyaltyGroupDto, Cqrs.LoyaltyGroups.GetQuery, Cqrs.LoyaltyGroups.CreateCommand, Cqrs.LoyaltyGroups.UpdateCommand>("LoyaltyGroups", s => s.LoyaltyGroups);
        api.MapCollection<DailyDiscountProgramDto, Cqrs.DailyDiscountPrograms.GetQuery, Cqrs.DailyDiscountPrograms.CreateCommand, Cqrs.DailyDiscountPrograms.UpdateCommand>("DailyDiscountPrograms", s => s.DailyDiscountPrograms);
        api.MapCollection<DailyBonuseProgramDto, Cqrs.DailyBonusePrograms.GetQuery, Cqrs.DailyBonusePrograms.CreateCommand, Cqrs.DailyBonusePrograms.UpdateCommand>("DailyBonusePrograms", s => s.DailyBonusePrograms);
        api.MapCollection<UserDto, Cqrs.Users.GetQuery, Cqrs.Users.CreateCommand, Cqrs.Users.UpdateCommand>("Users", s => s.Users);
        api.MapRead<SessionDto, Cqrs.CustomerSessions.GetQuery>("CustomerSessions", s => s.Sessions);
        api.MapRead<BalanceRefillDto, Cqrs.CustomerSessions.Refills.GetQuery>("BalanceRefills", s => s.BalanceRefills);
        api.MapRead<PurchaseDto, Cqrs.CustomerSessions.Purchases.GetQuery>("Purchases", s => s.Purchases);
        api.MapRead<EncashEventDto, Cqrs.EncashEvents.GetQuery>("EncashEvents", s => s.EncashEvents);

        api.MapPatch("/Customers/RefillBalance", (RefillCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                var customer = store.Customers.FirstOrDefault(c => c.Id == command.Id);
                if (customer is null)
                    return Results.Problem(statusCode: 404, detail: "Клиент не найден");
                customer.Sum += command.Sum;
                store.BalanceRefills.Add(new BalanceRefillDto
                    { Id = Guid.NewGuid(), CreatedAt = DateTime.Now, RaisedAt = DateTime.Now, Sum = command.Sum });
                return Results.Ok(store.Enrich(customer));
            }
        });

        api.MapGet("/Posts/Status", (HttpContext http, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(Page(store, store.Reports().Select(r => new PostStatusDto
                    { Id = r.Id, CarWashId = r.CarWashId, Name = r.Name, ReceivedAt = r.ReceivedAt }), Query<GetStatusQuery>(http)));
        });
        api.MapGet("/Posts/SystemData", (HttpContext http, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(Page(store, store.Reports(), Query<GetSystemDataQuery>(http)));
        });
        api.MapPost("/Posts/Restart", (PostRestartCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                var post = store.Posts.FirstOrDefault(p => p.Id == command.PostId);
                if (post is null)
                    return Results.Problem(statusCode: 404, detail: "Пост не найден");
                store.Report(post);
                return Results.Ok();
            }
        });

        api.MapRead<PostSoftwareUpdateDto, Cqrs.UpdatePostSoftware.GetQuery>("UpdatePostSoftware", s => s.PostSoftwareUpdates);
        api.MapGet("/UpdatePostSoftware/Builds", (HttpContext http, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(Page(store, store.Builds.OrderByDescending(b => b.FinishTime)
                    .Select(b => new SoftwareBuildDto { BuildId = b.BuildId, BuildName = b.BuildName, FinishTime = b.FinishTime }),
                    Query<GetExtraBuildsQuery>(http)));
        });
        api.MapGet("/UpdatePostSoftware/Artifacts", (HttpContext http, Store store) =>
        {
            var query = Query<GetExtraBuildArtifactsQuery>(http);
            lock (store.Lock)
                return Results.Ok(Page(store, store.Builds.Where(b => b.BuildId == query.BuildId).SelectMany(b => b.Artifacts),
                    new GetExtraBuildArtifactsQuery { Page = query.Page, ItemsOnPage = query.ItemsOnPage }));
        });
        api.MapPost("/UpdatePostSoftware", (Cqrs.UpdatePostSoftware.CreateCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                if (Validate(command) is { } invalid)
                    return invalid;
                var post = store.Posts.FirstOrDefault(p => p.Id == command.PostId);
                var build = store.Builds.FirstOrDefault(b => b.BuildId == command.BuildId);
                if (post is null || build is null || build.Artifacts.All(a => a.Name != command.ArtifactName))
                    return Results.Problem(statusCode: 404, detail: "Пост, сборка или пакет не найдены");
                var report = store.Report(post);
                report.BuildName = build.BuildName;
                report.ArtifactName = command.ArtifactName;
                var update = command.Copy<PostSoftwareUpdateDto>();
                update.Id = Guid.NewGuid();
                update.CreatedAt = DateTime.Now;
                store.PostSoftwareUpdates.Add(update);
                return Results.Ok(update);
            }
        });
    }

    public static void MapTelegramMiniApp(this RouteGroupBuilder api)
    {
        api.MapPost("/TelegramMiniApp/CheckBalance", (CheckBalanceCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                var post = int.TryParse(command.PostCode, out var code) ? store.Posts.FirstOrDefault(p => p.Code == code) : null;
                var carWash = store.CarWashes.FirstOrDefault(w => w.Id == post?.CarWashId);
                if (post is null || carWash is null)
                    return Results.Problem(statusCode: 404, detail: $"Пост с кодом {command.PostCode} не найден");
                var user = store.Users.FirstOrDefault(u => u.TelegramChatId == command.TelegramChatId);
                var customer = store.Customers.FirstOrDefault(c => c.UserId == user?.Id && c.CompanyId == carWash.CompanyId);
                if (customer is null)
                    return Results.Problem(statusCode: 404, detail: "Клиент не найден");
                var session = new SessionDto
                {
                    Id = Guid.NewGuid(), CustomerId = customer.Id, PostId = post.Id,
                    StartCustomerBalance = customer.Sum, StartCustomerBonuses = customer.Bonuses,
                    ResultCustomerBalance = customer.Sum, ResultCustomerBonuses = customer.Bonuses
                };
                store.OpenSessions[session.Id] = session;
                return Results.Ok(new CheckBalanceCommandResult
                {
                    SessionId = session.Id, CarWashName = carWash.Name, CarWashAddress = $"{carWash.City}, {carWash.Address}",
                    PostName = post.Name, BalanceRub = customer.Sum, Bonuses = customer.Bonuses, Discount = customer.Discount
                });
            }
        });
        api.MapPost("/TelegramMiniApp/StartWash", (StartWashCommand command, Store store) =>
        {
            lock (store.Lock)
            {
                if (!store.OpenSessions.Remove(command.SessionId, out var session))
                    return Results.Ok(new StartWashCommandResult { Error = "Сессия не найдена" });
                session.CreatedAt = DateTime.Now;
                store.Sessions.Add(session);
                return Results.Ok(new StartWashCommandResult { IsSuccess = true });
            }
        });
    }

    private static void MapRead<TDto, TQuery>(this RouteGroupBuilder api, string route, Func<Store, List<TDto>> items)
        where TQuery : GetCollectionQueryBase, new()
    {
        api.MapGet(route, (HttpContext http, Store store) =>
        {
            lock (store.Lock)
                return Results.Ok(Page(store, items(store), Query<TQuery>(http)));
        });
    }

    private static void MapCollection<TDto, TQuery, TCreate, TUpdate>(this RouteGroupBuilder api, string route, Func<Store, List<TDto>> items)
        where TDto : EntityDtoBase
        where TQuery : GetCollectionQueryBase, new()
        where TUpdate : UpdateEntityCommandBase
    {
        api.MapRead<TDto, TQuery>(route, items);
        api.MapPost(route, (TCreate command, Store store) =>
        {
            lock (store.Lock)
            {
                if (Validate(command!) is { } invalid)
                    return invalid;
                var item = command!.Copy<TDto>();
                item.Id = Guid.NewGuid();
                item.CreatedAt = DateTime.Now;
                items(store).Add(item);
                return Results.Ok(store.Enrich(item));
            }
        });
        api.MapPatch(route, (TUpdate command, Store store) =>
        {
            lock (store.Lock)
            {
                if (Validate(command) is { } invalid)
                    return invalid;
                var item = items(store).FirstOrDefault(i => i.Id == command.Id);
                if (item is null)
                    return Results.Problem(statusCode: 404, detail: "Запись не найдена");
                command.CopyProperties(item);
                return Results.Ok(store.Enrich(item));
            }
        });
        api.MapDelete(route, ([FromBody] IdBody body, Store store) =>
        {
            lock (store.Lock)
                return items(store).RemoveAll(i => i.Id == body.Id) > 0
                    ? Results.Ok()
                    : Results.Problem(statusCode: 404, detail: "Запись не найдена");
        });
    }

    private static TQuery Query<TQuery>(HttpContext http) where TQuery : class, new()
        => new TQuery().GetFromQueryString(http.Request.QueryString.Value ?? "");

    /// <summary>
    /// Keeps the items that match each set property of the query that they also have, sorts them by
    /// the date the query names (newest first by default) and cuts the asked page.
    /// </summary>
    private static PageableCollection<T> Page<T>(Store store, IEnumerable<T> items, GetCollectionQueryBase query)
    {
        var itemType = typeof(T);
        var filters = query.GetType().GetProperties()
            .Where(p => p.DeclaringType != typeof(GetCollectionQueryBase) && !p.Name.EndsWith("SortDirection"))
            .Select(p => (Query: p.GetValue(query), Item: itemType.GetProperty(p.Name)))
            .Where(f => f.Query is not null && f.Item is not null)
            .ToList();
        var matches = items.Select(i => (T)store.Enrich(i!))
            .Where(i => filters.All(f => Equals(f.Item!.GetValue(i), f.Query)))
            .ToList();

        var sort = query.GetType().GetProperties().Where(p => p.Name.EndsWith("SortDirection"))
            .Select(p => (Key: itemType.GetProperty(p.Name[..^"SortDirection".Length]), Direction: p.GetValue(query)))
            .FirstOrDefault(s => s.Key is not null && s.Direction is not null);
        var key = sort.Key ?? itemType.GetProperty(nameof(EntityDtoBase.CreatedAt));
        if (key is not null)
            matches = (Equals(sort.Direction, Common.Query.CommonSortDirection.Ascending)
                ? matches.OrderBy(i => key.GetValue(i))
                : matches.OrderByDescending(i => key.GetValue(i))).ToList();

        var page = query.ItemsOnPage > 0 ? matches.Skip((query.Page - 1) * query.ItemsOnPage).Take(query.ItemsOnPage) : matches;
        return new PageableCollection<T> { Items = page.ToList(), TotalCount = matches.Count };
    }

    /// <summary>
    /// A 400 problem with the "errors" extension when the command fails its data annotations.
    /// </summary>
    private static IResult? Validate(object command)
    {
        var results = new List<ValidationResult>();
        if (Validator.TryValidateObject(command, new ValidationContext(command), results, true))
            return null;
        return Results.ValidationProblem(results
            .SelectMany(r => r.MemberNames.DefaultIfEmpty("").Select(m => (Member: m, r.ErrorMessage)))
            .GroupBy(e => e.Member)
            .ToDictionary(g => g.Key, g => g.Select(e => e.ErrorMessage ?? "").ToArray()));
    }
}
