// Part of the backend stand-in written for this project: the in-memory state of the server,
// the records it keeps and the helpers every route shares (caller, codes, pushes, notices).
using System.Security.Cryptography;
using Microsoft.AspNetCore.SignalR;
using RewardsApp.Service.Models;

namespace RewardsServer
{
    /// <summary>
    /// Thrown by a route to answer with a status code and no body.
    /// </summary>
    public class HttpError : Exception
    {
        public HttpError(int code)
        {
            Code = code;
        }

        public int Code { get; }
    }

    /// <summary>
    /// Every stored record has an id and the moment it was made.
    /// </summary>
    public class Entity
    {
        public Guid Id { get; } = Guid.NewGuid();

        public string CreateTime { get; } = Store.Now();
    }

    public class User : Entity
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public double Credit { get; set; } = Store.StartingCredit;
        public string RealNameStatus { get; set; } = "NotRequested";
        public bool IsEmployee { get; set; }

        /// <summary>
        /// Wrong passwords in a row; the fifth locks the account for a while.
        /// </summary>
        public int FailedLogins { get; set; }
        public DateTimeOffset LockedUntil { get; set; }
    }

    public class Session
    {
        public User User { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTimeOffset Expires { get; set; }
        public DateTimeOffset RefreshExpires { get; set; }
    }

    /// <summary>
    /// A verification code sent for one purpose to one address; the token names it to the client.
    /// </summary>
    public class CodeTicket
    {
        public string Token { get; set; }
        public string Code { get; set; }
        public string Purpose { get; set; }
        public string Address { get; set; }
        public User User { get; set; }
        public DateTimeOffset Expires { get; set; }
    }

    public class Bounty : Entity
    {
        public User Publisher { get; set; }
        public string Title { get; set; }
        public double Amount { get; set; }
        public string Category { get; set; }
        public List<string> Location { get; set; }
        public string Description { get; set; }
        public bool Managed { get; set; }
        public bool TargetMany { get; set; }
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset Expire { get; set; }
        public List<byte[]> Images { get; set; }

        /// <summary>
        /// Null until an employee has audited the bounty.
        /// </summary>
        public bool? AuditPass { get; set; }
        public bool Started { get; set; }

        /// <summary>
        /// Set when the bounty expires, or when the trade of a single-taker bounty finishes.
        /// </summary>
        public bool Closed { get; set; }
        public List<Acception> Acceptions { get; } = new List<Acception>();
        public List<CommentTransferModel> Comments { get; } = new List<CommentTransferModel>();
        public bool Reported { get; set; }

        /// <summary>
        /// created (not audited or rejected), trading, completed, accepted (a taker waits for a
        /// trade), else waiting.
        /// </summary>
        public string Status =>
            AuditPass != true ? "created"
            : Acceptions.Any(a => a.Trade?.InProgress == true) ? "trading"
            : Closed ? "completed"
            : Acceptions.Any(a => a.Status == "Normal" && a.Trade == null) ? "accepted"
            : "waiting";

        /// <summary>
        /// Open bounties are the ones search and the overview show.
        /// </summary>
        public bool IsOpen => AuditPass == true && !Closed && Expire > DateTimeOffset.UtcNow;

        public BountyTransferModel ToModel()
        {
            return new BountyTransferModel(Id, Title, Amount, Category, Location, Description, Managed, TargetMany,
                Start.ToString("O"), Expire.ToString("O"), Status, Reported, CreateTime);
        }
    }

    public class Acception : Entity
    {
        public User Taker { get; set; }
        public string Status { get; set; } = "Normal";
        public string UpdateTime { get; set; } = Store.Now();
        public Trade Trade { get; set; }
    }

    public class Trade : Entity
    {
        public Bounty Bounty { get; set; }
        public User Accepter { get; set; }
        public User Employee { get; set; }
        public string Status { get; set; }
        public string UpdateTime { get; set; } = Store.Now();
        public List<TradeLogTransferModel> Logs { get; } = new List<TradeLogTransferModel>();
        public List<TradeChatTransferModel> Chats { get; } = new List<TradeChatTransferModel>();

        public bool InProgress => Status != "Finished" && !Status.StartsWith("Faulted");
    }

    public class Order : Entity
    {
        public Trade Trade { get; set; }
        public string Status { get; set; } = "Created";
        public string UpdateTime { get; set; } = Store.Now();
        public User Employee { get; set; }

        public OrderTransferModel ToModel()
        {
            return new OrderTransferModel(Id, Trade.Id, Trade.Bounty.Id, Trade.Bounty.Title, Status, CreateTime, UpdateTime, Employee?.Name);
        }
    }

    public class Report : Entity
    {
        public User Reporter { get; set; }
        public Bounty Bounty { get; set; }
        public string Content { get; set; }
        public string Status { get; set; } = "Created";
        public string UpdateTime { get; set; } = Store.Now();
        public User Employee { get; set; }

        public ReportTransferModel ToModel()
        {
            return new ReportTransferModel(Id, Reporter.Id, Reporter.Name, Bounty.Id, Bounty.Title, Content, CreateTime, UpdateTime, Status, Employee?.Name);
        }
    }

    public class RealNameRequest : Entity
    {
        public User User { get; set; }
        public string RealName { get; set; }
        public string Ssn { get; set; }
        public byte[] IdCardA { get; set; }
        public byte[] IdCardB { get; set; }
        public bool Audited { get; set; }

        public RealNameAuthTransferModel ToModel()
        {
            return new RealNameAuthTransferModel(Id.ToString(), User.Id.ToString(), RealName, Ssn, Store.DataUri(IdCardA), Store.DataUri(IdCardB), Audited, CreateTime);
        }
    }

    /// <summary>
    /// A notification kept for one member.
    /// </summary>
    public class Note
    {
        public User Owner { get; set; }
        public NotificationTransferModel Model { get; set; }
    }

    /// <summary>
    /// The one store of the server. Requests run one at a time through <see cref="Gate"/>.
    /// </summary>
    public class Store
    {
        public const double StartingCredit = 100;
        public const string EmployeeGroup = "EmployeeSignalRGroup";

        private readonly IHubContext<RewardsHub> hub;

        public Store(IHubContext<RewardsHub> hub, IConfiguration configuration)
        {
            this.hub = hub;
            // REWARDS_EMPLOYEE holds "name,email,password" for the one staff account.
            var employee = configuration["REWARDS_EMPLOYEE"]?.Split(',');
            if (employee?.Length == 3)
            {
                Users.Add(new User { Name = employee[0].Trim(), Email = employee[1].Trim(), Password = employee[2], IsEmployee = true });
            }
        }

        public SemaphoreSlim Gate { get; } = new SemaphoreSlim(1, 1);
        public List<User> Users { get; } = new List<User>();
        public List<Session> Sessions { get; } = new List<Session>();
        public List<CodeTicket> Codes { get; } = new List<CodeTicket>();
        public List<Bounty> Bounties { get; } = new List<Bounty>();
        public List<Trade> Trades { get; } = new List<Trade>();
        public List<Order> Orders { get; } = new List<Order>();
        public List<Report> Reports { get; } = new List<Report>();
        public List<RealNameRequest> RealNameRequests { get; } = new List<RealNameRequest>();
        public List<Note> Notes { get; } = new List<Note>();

        public static string Now() => DateTimeOffset.UtcNow.ToString("O");

        public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(32));

        public static bool IsJpeg(byte[] data) => data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF;

        public static string DataUri(byte[] jpeg) => "data:image/jpeg;base64," + Convert.ToBase64String(jpeg);

        /// <summary>
        /// The user named by e-mail or user name, ignoring case.
        /// </summary>
        public User FindAccount(string account)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Email, account?.Trim(), StringComparison.OrdinalIgnoreCase)
                                          || string.Equals(u.Name, account?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The user of a valid "Authorization: Bearer" token (any case of "bearer"), else 401.
        /// </summary>
        public User Caller(HttpContext context)
        {
            var header = context.Request.Headers.Authorization.ToString();
            var token = header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
            var session = Sessions.FirstOrDefault(s => s.AccessToken == token && s.Expires > DateTimeOffset.UtcNow);
            return session != null && Users.Contains(session.User) ? session.User : throw new HttpError(401);
        }

        /// <summary>
        /// The caller when it is an employee, else 403.
        /// </summary>
        public User Employee(HttpContext context)
        {
            var user = Caller(context);
            return user.IsEmployee ? user : throw new HttpError(403);
        }

        /// <summary>
        /// Opens a session: a one-hour access token and a refresh token.
        /// </summary>
        public AuthTransferModel SignIn(User user)
        {
            var now = DateTimeOffset.UtcNow;
            var session = new Session
            {
                User = user,
                AccessToken = NewToken(),
                RefreshToken = NewToken(),
                Expires = now.AddHours(1),
                RefreshExpires = now.AddDays(14),
            };
            Sessions.Add(session);
            return new AuthTransferModel(session.AccessToken, session.RefreshToken, user.Id.ToString(), user.Name, user.IsEmployee,
                user.RealNameStatus, now.ToString("O"), session.Expires.ToString("O"));
        }

        /// <summary>
        /// Makes a six-digit code, "mails" it to the console and answers the token naming it.
        /// </summary>
        public IResult SendCode(string purpose, string address, User user)
        {
            var ticket = new CodeTicket
            {
                Token = NewToken(),
                Code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6"),
                Purpose = purpose,
                Address = address.Trim(),
                User = user,
                Expires = DateTimeOffset.UtcNow.AddMinutes(10),
            };
            Codes.Add(ticket);
            Console.WriteLine($"MAIL {ticket.Address}: {ticket.Code}");
            return Results.Text(ticket.Token, "text/plain");
        }

        /// <summary>
        /// The code that matches token, code and purpose and has not expired, else 400. The route
        /// removes it once it has been used.
        /// </summary>
        public CodeTicket FindCode(string purpose, string token, string code)
        {
            return Codes.FirstOrDefault(c => c.Purpose == purpose && c.Token == token && c.Code == code?.Trim() && c.Expires > DateTimeOffset.UtcNow)
                ?? throw new HttpError(400);
        }

        /// <summary>
        /// Sends an event to a hub group, with one payload or none.
        /// </summary>
        public void Push(object group, string eventName, object payload = null)
        {
            var clients = hub.Clients.Group(group.ToString());
            _ = payload == null ? clients.SendAsync(eventName) : clients.SendAsync(eventName, payload);
        }

        /// <summary>
        /// Stores a notification for a member and pushes it to the member's group under its type.
        /// </summary>
        public void Notify(User member, Bounty bounty, string type)
        {
            var model = new NotificationTransferModel(Guid.NewGuid(), bounty?.Id ?? Guid.Empty, bounty?.Title, type, Now(), false);
            Notes.Add(new Note { Owner = member, Model = model });
            Push(member.Id, type, model);
        }

        /// <summary>
        /// Raises the timed events: an audited bounty starts, then expires.
        /// </summary>
        public void Sweep()
        {
            var now = DateTimeOffset.UtcNow;
            foreach (var bounty in Bounties.Where(b => b.AuditPass == true && !b.Closed))
            {
                if (!bounty.Started && now >= bounty.Start)
                {
                    bounty.Started = true;
                    NotifyConcerned(bounty, "BountyStarted");
                }
                if (now >= bounty.Expire)
                {
                    bounty.Closed = true;
                    NotifyConcerned(bounty, "BountyExpired");
                }
            }
        }

        /// <summary>
        /// Tells the publisher and the current takers, and the bounty's group.
        /// </summary>
        private void NotifyConcerned(Bounty bounty, string type)
        {
            Notify(bounty.Publisher, bounty, type);
            bounty.Acceptions.Where(a => a.Status == "Normal").ToList().ForEach(a => Notify(a.Taker, bounty, type));
            Push(bounty.Id, type);
        }
    }
}
