// Stand-in for Windows PowerShell's script engine, which does not run under Mono. It parses and
// runs the plain script forms that the scripts here use: statements on lines or after ';',
// '# comments', assignments to variables ($name = ...), commands with -Parameter values, switches
// and -Switch:$value, positional arguments, 'single-quoted' strings (a doubled quote is one quote;
// the typographic single quotes count as quotes), $variables with .Member access, (...) groups,
// comma lists, @{ key = value } tables, [PSCustomObject]@{...}, [Type]::Method(...) calls, and
// foreach ($x in ...) { ... }. As in PowerShell, a failing statement writes its error and the
// script goes on with the next one; a script that cannot be parsed throws a ParseException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Text;

namespace System.Management.Automation
{
    internal static class ScriptRunner
    {
        private delegate void Stmt(Runspace runspace, List<object> output, List<object> errors);
        private delegate object Expr(Runspace runspace);

        private enum T { Word, Var, Param, Str, LParen, RParen, LBrace, RBrace, AtBrace, Type, Colons, Member, Comma, Equals, Sep, End }

        private class Token
        {
            public T Kind;
            public string Text;
            public bool Colon;
        }

        internal static void Run(Runspace runspace, string script, List<object> output, List<object> errors)
        {
            var parser = new Parser(Tokenize(script ?? string.Empty));
            Exec(parser.Statements(false), runspace, output, errors);
        }

        private static void Exec(List<Stmt> statements, Runspace runspace, List<object> output, List<object> errors)
        {
            foreach (Stmt statement in statements)
            {
                try
                {
                    statement(runspace, output, errors);
                }
                catch (RuntimeException ex)
                {
                    // Only RuntimeException is recorded and passed over; any other exception
                    // escapes Run and stops the rest of the script.
                    errors.Add(new ErrorRecord(ex, ex.GetType().Name, null));
                }
            }
        }

        private static bool IsQuote(char c)
        {
            return c == '\'' || c == '\u2018' || c == '\u2019' || c == '\u201A' || c == '\u201B';
        }

        private static string ReadName(string s, ref int i)
        {
            int start = i;
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_'))
                i++;
            return s.Substring(start, i - start);
        }

        private static List<Token> Tokenize(string s)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                char next = i + 1 < s.Length ? s[i + 1] : '\0';
                bool spaced = i == 0 || char.IsWhiteSpace(s[i - 1]);
                T last = tokens.Count > 0 ? tokens[tokens.Count - 1].Kind : T.Sep;
                // Every newline ends a statement, so a line break inside (...) fails to parse, and
                // a backtick continuation is not handled, unlike PowerShell: the ` becomes a
                // bare-word argument.
                if (c == '\n' || c == ';')
                {
                    tokens.Add(new Token { Kind = T.Sep, Text = c.ToString() });
                    i++;
                }
                else if (char.IsWhiteSpace(c))
                    i++;
                else if (c == '#')
                {
                    while (i < s.Length && s[i] != '\n')
                        i++;
                }
                else if (IsQuote(c))
                {
                    var sb = new StringBuilder();
                    for (i++; ; )
                    {
                        if (i >= s.Length)
                            throw new ParseException("The string is missing the terminator: '.");
                        if (IsQuote(s[i]))
                        {
                            if (i + 1 < s.Length && IsQuote(s[i + 1]))
                            {
                                sb.Append(s[i + 1]);
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        sb.Append(s[i++]);
                    }
                    tokens.Add(new Token { Kind = T.Str, Text = sb.ToString() });
                }
                else if (c == '$')
                {
                    i++;
                    tokens.Add(new Token { Kind = T.Var, Text = ReadName(s, ref i) });
                }
                else if (c == '-' && spaced && char.IsLetter(next))
                {
                    i++;
                    var token = new Token { Kind = T.Param, Text = ReadName(s, ref i) };
                    if (i < s.Length && s[i] == ':')
                    {
                        token.Colon = true;
                        i++;
                    }
                    tokens.Add(token);
                }
                else if (c == '.' && !spaced && (last == T.Var || last == T.RParen || last == T.Member))
                {
                    i++;
                    tokens.Add(new Token { Kind = T.Member, Text = ReadName(s, ref i) });
                }
                else if (c == '@' && next == '{')
                {
                    tokens.Add(new Token { Kind = T.AtBrace, Text = "@{" });
                    i += 2;
                }
                else if (c == ':' && next == ':')
                {
                    tokens.Add(new Token { Kind = T.Colons, Text = "::" });
                    i += 2;
                }
                else if (c == '[')
                {
                    int end = s.IndexOf(']', i);
                    if (end < 0)
                        throw new ParseException("Missing ] at end of type token.");
                    tokens.Add(new Token { Kind = T.Type, Text = s.Substring(i + 1, end - i - 1).Trim() });
                    i = end + 1;
                }
                else if ("(){},=".IndexOf(c) >= 0)
                {
                    T kind = c == '(' ? T.LParen : c == ')' ? T.RParen : c == '{' ? T.LBrace : c == '}' ? T.RBrace : c == ',' ? T.Comma : T.Equals;
                    tokens.Add(new Token { Kind = kind, Text = c.ToString() });
                    i++;
                }
                else if (c == '"' || c == '|')
                    throw new ParseException(string.Format("Unexpected token '{0}' in expression or statement.", c));
                else
                {
                    int start = i;
                    while (i < s.Length && !char.IsWhiteSpace(s[i]) && "(){};,=|\"".IndexOf(s[i]) < 0 && !IsQuote(s[i]))
                        i++;
                    tokens.Add(new Token { Kind = T.Word, Text = s.Substring(start, i - start) });
                }
            }
            tokens.Add(new Token { Kind = T.End, Text = string.Empty });
            return tokens;
        }

        /// <summary>
        /// The items a value stands for in a pipeline or a foreach: none for null, each item of a
        /// collection (not of a string or a table), else the value itself.
        /// </summary>
        private static IEnumerable<object> Items(object value)
        {
            if (value == null)
                return Enumerable.Empty<object>();
            if (value is IEnumerable items && !(value is string) && !(value is IDictionary))
                return items.Cast<object>();
            return new[] { value };
        }

        private static object Unwrap(object value)
        {
            return value is PSObject o && !(o.BaseObject is PSObject) ? o.BaseObject : value;
        }

        private static object GetMember(object target, string name)
        {
            if (target is PSObject o)
                return o.Members[name]?.Value;
            if (target is IDictionary table)
            {
                foreach (DictionaryEntry entry in table)
                {
                    if (string.Equals(entry.Key as string, name, StringComparison.OrdinalIgnoreCase))
                        return entry.Value;
                }
                return null;
            }
            // On a collection the property is looked up on the collection itself, so
            // $list.DisplayName gives null and so does an array's Count, unlike PowerShell, which
            // gathers the member from each item.
            return target?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.GetValue(target);
        }

        internal static Type FindType(string name)
        {
            // Only full type names are found: an accelerator such as [string], or a name without
            // its System. prefix, gives the not-found error here, unlike PowerShell.
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false, true)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                throw new RuntimeException(string.Format("Unable to find type [{0}].", name));
            }
            return type;
        }

        private static object CallStatic(string typeName, string method, object[] args)
        {
            // The first public static method with that name and argument count is taken, with no
            // choice among overloads by type, and arguments are converted with Convert.ChangeType,
            // unlike PowerShell's overload resolution.
            MethodInfo info = FindType(typeName).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => string.Equals(m.Name, method, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == args.Length);
            if (info == null)
            {
                throw new RuntimeException(string.Format("Cannot find an overload for \"{0}\" and the argument count: \"{1}\".", method, args.Length));
            }
            ParameterInfo[] parameters = info.GetParameters();
            try
            {
                object[] values = args.Select((a, i) => Unwrap(a) == null || parameters[i].ParameterType.IsInstanceOfType(Unwrap(a))
                    ? Unwrap(a) : Convert.ChangeType(Unwrap(a), parameters[i].ParameterType, CultureInfo.InvariantCulture)).ToArray();
                return info.Invoke(null, values);
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException ? ex.InnerException : ex;
                throw new RuntimeException(string.Format("Exception calling \"{0}\" with \"{1}\" argument(s): \"{2}\"", method, args.Length, inner.Message), inner);
            }
        }

        private class Parser
        {
            private readonly List<Token> tokens;
            private int p;

            public Parser(List<Token> tokens)
            {
                this.tokens = tokens;
            }

            private Token Peek(int k = 0)
            {
                return tokens[Math.Min(p + k, tokens.Count - 1)];
            }

            private Token Next()
            {
                return tokens[Math.Min(p++, tokens.Count - 1)];
            }

            private static bool Is(Token token, string text)
            {
                return string.Equals(token.Text, text, StringComparison.OrdinalIgnoreCase);
            }

            private static ParseException Unexpected(Token token)
            {
                return token.Kind == T.End ? new ParseException("Unexpected end of script.")
                    : new ParseException(string.Format("Unexpected token '{0}' in expression or statement.", token.Text));
            }

            private Token Expect(T kind)
            {
                Token token = Next();
                if (token.Kind != kind)
                    throw Unexpected(token);
                return token;
            }

            private bool Ends()
            {
                T kind = Peek().Kind;
                return kind == T.Sep || kind == T.End || kind == T.RParen || kind == T.RBrace;
            }

            public List<Stmt> Statements(bool block)
            {
                var statements = new List<Stmt>();
                while (true)
                {
                    while (Peek().Kind == T.Sep)
                        p++;
                    if (Peek().Kind == T.End && block)
                        throw new ParseException("Missing closing '}' in statement block.");
                    if (Peek().Kind == T.End || block && Peek().Kind == T.RBrace)
                        return statements;
                    statements.Add(Statement());
                    T kind = Peek().Kind;
                    if (kind != T.Sep && kind != T.End && !(block && kind == T.RBrace))
                        throw Unexpected(Peek());
                }
            }

            private Stmt Statement()
            {
                Token first = Peek();
                if (first.Kind == T.Word && Is(first, "foreach") && Peek(1).Kind == T.LParen)
                {
                    p += 2;
                    string name = Expect(T.Var).Text;
                    if (!Is(Expect(T.Word), "in"))
                        throw Unexpected(tokens[p - 1]);
                    Expr collection = Pipeline();
                    Expect(T.RParen);
                    while (Peek().Kind == T.Sep)
                        p++;
                    Expect(T.LBrace);
                    List<Stmt> body = Statements(true);
                    Expect(T.RBrace);
                    return (runspace, output, errors) =>
                    {
                        foreach (object item in Items(collection(runspace)).ToList())
                        {
                            runspace.Variables[name] = item;
                            Exec(body, runspace, output, errors);
                        }
                    };
                }
                if (first.Kind == T.Var && Peek(1).Kind == T.Equals)
                {
                    p += 2;
                    Expr value = Pipeline();
                    return (runspace, output, errors) => runspace.Variables[first.Text] = value(runspace);
                }
                Expr expr = Pipeline();
                return (runspace, output, errors) => output.AddRange(Items(expr(runspace)));
            }

            /// <summary>
            /// A command (its output: null, one object or an array), or an expression.
            /// </summary>
            private Expr Pipeline()
            {
                // A leading bare word is always a command name, and numbers are bare words, so $x
                // = 5 looks up a command named 5 and fails at run time, unlike PowerShell.
                if (Peek().Kind != T.Word)
                    return Expression();

                string name = Next().Text;
                var named = new List<KeyValuePair<string, Expr>>();
                var positional = new List<Expr>();
                while (!Ends())
                {
                    Token token = Next();
                    if (token.Kind == T.Param)
                    {
                        // Without command metadata, a -Name followed by any value takes that
                        // value, so a switch placed before a positional argument swallows it,
                        // unlike PowerShell.
                        bool isSwitch = !token.Colon && (Ends() || Peek().Kind == T.Param);
                        named.Add(new KeyValuePair<string, Expr>(token.Text, isSwitch ? (Expr)(r => true) : Argument()));
                    }
                    else
                    {
                        p--;
                        positional.Add(Argument());
                    }
                }
                return runspace =>
                {
                    var invocation = new Invocation(runspace);
                    foreach (var pair in named)
                        invocation.Named[pair.Key] = pair.Value(runspace);
                    invocation.Positional.AddRange(positional.Select(e => e(runspace)));
                    List<object> output = Cmdlets.Invoke(name, invocation).ToList();
                    return output.Count == 0 ? null : output.Count == 1 ? output[0] : output.ToArray();
                };
            }

            /// <summary>
            /// An argument is one bare word or one primary with members, so a list such as
            /// -ArgumentList 'a','b' fails to parse here unless it is wrapped in (...), unlike
            /// PowerShell.
            /// </summary>
            private Expr Argument()
            {
                if (Peek().Kind != T.Word)
                    return Postfix(Primary());
                string word = Next().Text;
                return runspace => word;
            }

            private Expr Expression()
            {
                var items = new List<Expr> { Postfix(Primary()) };
                while (Peek().Kind == T.Comma)
                {
                    p++;
                    items.Add(Postfix(Primary()));
                }
                if (items.Count == 1)
                    return items[0];
                return runspace => items.Select(e => e(runspace)).ToArray();
            }

            private Expr Postfix(Expr expr)
            {
                while (Peek().Kind == T.Member)
                {
                    Expr target = expr;
                    string member = Next().Text;
                    // Only properties are read: a (...) after a member is not a call, so
                    // $x.Method() fails to parse as a statement, unlike PowerShell.
                    expr = runspace => GetMember(target(runspace), member);
                }
                return expr;
            }

            private Expr Primary()
            {
                Token token = Next();
                switch (token.Kind)
                {
                    case T.Str:
                        return runspace => token.Text;
                    case T.Var:
                        if (Is(token, "true") || Is(token, "false"))
                        {
                            bool value = Is(token, "true");
                            return runspace => value;
                        }
                        if (Is(token, "null"))
                            return runspace => null;
                        return runspace =>
                        {
                            object value;
                            return runspace.Variables.TryGetValue(token.Text, out value) ? value : null;
                        };
                    case T.LParen:
                        Expr inner = Pipeline();
                        Expect(T.RParen);
                        return inner;
                    case T.AtBrace:
                        return Table();
                    case T.Type:
                        if (Peek().Kind == T.Colons)
                        {
                            p++;
                            string method = Expect(T.Word).Text;
                            Expect(T.LParen);
                            var args = new List<Expr>();
                            while (Peek().Kind != T.RParen)
                            {
                                if (args.Count > 0)
                                    Expect(T.Comma);
                                args.Add(Postfix(Primary()));
                            }
                            p++;
                            return runspace => CallStatic(token.Text, method, args.Select(a => a(runspace)).ToArray());
                        }
                        // Only [PSCustomObject] is accepted as a cast; any other [Type] before a
                        // value, even an existing type, fails to parse, unlike PowerShell casts.
                        if (!Is(token, "PSCustomObject"))
                            throw new ParseException(string.Format("Unable to find type [{0}].", token.Text));
                        Expr operand = Postfix(Primary());
                        return runspace => operand(runspace) is IDictionary table
                            ? new PSObject(table.Cast<DictionaryEntry>().Select(e => new PSMemberInfo((string)e.Key, e.Value)))
                            : PSObject.AsPSObject(operand(runspace));
                }
                throw Unexpected(token);
            }

            private Expr Table()
            {
                var entries = new List<KeyValuePair<string, Expr>>();
                while (true)
                {
                    while (Peek().Kind == T.Sep)
                        p++;
                    Token key = Next();
                    if (key.Kind == T.RBrace)
                        break;
                    if (key.Kind != T.Word && key.Kind != T.Str)
                        throw Unexpected(key);
                    Expect(T.Equals);
                    entries.Add(new KeyValuePair<string, Expr>(key.Text, Pipeline()));
                }
                return runspace =>
                {
                    var table = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);
                    foreach (var entry in entries)
                        table[entry.Key] = entry.Value(runspace);
                    return table;
                };
            }
        }
    }
}
