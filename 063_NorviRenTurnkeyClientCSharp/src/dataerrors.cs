/*
 * Holds the validation messages of one ViewData keyed by target and turns them into typed error,
 * warning and info entries. ServerUpdateCommand_DataError stores the lines for each target. It
 * then either signals a single field change or marks the cached list out of date.
 * GetErrorsAndWarnings rebuilds that cache only when it is marked.
 */
using System.Collections.Generic;
using System.Linq;
using NorviRen.SharedInterfaces.WebAssembly;

public class DataError : IDataError
{
    private string _type;
    /// <summary>
    /// Maps the stored key to a severity: Errors gives error, Warnings gives warning, and anything
    /// else, Infos included, gives info.
    /// </summary>
    public string Type { get => _type == "Errors" ? "error" : _type == "Warnings" ? "warning" : "info"; set => _type = value; }
    public string Text { get; set; }
}

public class DataErrorsClass
{
    NorviRen.Turnkey.ClientCSharp.ViewData ViewData;
    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<string, List<string>> DataErrors { get { return _dataErrors; } }

    private Dictionary<string, List<string>> _dataErrors = new();

    public bool _customValidityOutOfDate = false;
    bool _errorAndWarningsOutOfDate = true;
    List<IDataError> _cachedErrorsAndWarningsList = new();

    public DataErrorsClass(NorviRen.Turnkey.ClientCSharp.ViewData viewData)
    {
        ViewData = viewData;
    }

    /// <summary>
    /// Only the Errors, Warnings and Infos keys feed the list; the same list object is returned
    /// every time and refilled in place.
    /// </summary>
    public IEnumerable<IDataError> GetErrorsAndWarnings()
    {
        if (_errorAndWarningsOutOfDate)
        {
            _errorAndWarningsOutOfDate = false;
            _cachedErrorsAndWarningsList.Clear();
            foreach (var DataError in _dataErrors)
            {
                if (DataError.Key == "Errors" || DataError.Key == "Warnings" || DataError.Key == "Infos")
                {
                    foreach (var v in DataError.Value)
                        _cachedErrorsAndWarningsList.Add(new DataError() { Type = DataError.Key, Text = v });
                }
            }
        }
        return _cachedErrorsAndWarningsList;
    }

    public void ServerUpdateCommand_DataError(NorviRen.Turnkey.ClientCSharp.ServerUpdateCommand_DataError dataError)
    {
        // Example: a Message of a, an empty line, then b becomes the list [a, b]; each command
        // replaces the target's whole list.
        var list = dataError.Message.Split("\n").ToList();
        list = list.Where(e => !string.IsNullOrEmpty(e)).ToList();

        _dataErrors[dataError.Target] = list;
        var splittedKey = dataError.Target.Split(".");
        // A target such as Order.Total splits into two parts and signals only that field, leaving
        // the cache as it is; a target such as Errors, with no dot, marks the cache stale.
        if (splittedKey.Count() == 2)
        {
            ViewData.SignalChangeErrors(splittedKey[0], splittedKey[1]);
        }
        else
        {
            _errorAndWarningsOutOfDate = true;
            ViewData.SignalChangeConstraintsAndWarnings();
        }
    }

    public void CheckCustomValidity()
    {
        if (_customValidityOutOfDate)
        {
            _customValidityOutOfDate = false;
        }
    }
}
