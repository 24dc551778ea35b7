# Stand-in for VMware PowerCLI (Connect-VIServer, Get-VM, Get-HardDisk, Get-SpbmEntityConfiguration).
# It answers from the same server files as the vCenter stand-in (stubs/vSphereSDK/AppUtil.cs): <server>.json
# in the folder that the environment variable VCENTER_STUB_DIR names, read anew at each Connect-VIServer.

$script:Server = $null

function Get-ConnectedServer {
    if ($null -eq $script:Server) { throw 'You are not currently connected to any servers.' }
    $script:Server
}

function Connect-VIServer {
    param([string]$Server, [string]$User, [string]$Password)

    $file = Join-Path ([string]$env:VCENTER_STUB_DIR) "$Server.json"
    if (-not (Test-Path -LiteralPath $file)) { throw "Could not resolve the requested VC server '$Server'." }

    $data = Get-Content -LiteralPath $file -Raw | ConvertFrom-Json
    if ($data.user -ne $User -or $data.password -cne $Password) {
        throw 'Cannot complete login due to an incorrect user name or password.'
    }
    $script:Server = $data
    [pscustomobject]@{ Name = $Server; User = $data.user; IsConnected = $true }
}

function Get-VM {
    param([string]$Name = '*')

    (Get-ConnectedServer).objects |
        Where-Object { $_.type -eq 'VirtualMachine' -and $_.properties.name -like $Name } |
        ForEach-Object { [pscustomobject]@{ Name = $_.properties.name; Id = $_.value; Devices = $_.properties.config.hardware.device } }
}

function Get-HardDisk {
    param([Parameter(ValueFromPipeline = $true)]$VM)

    process {
        $VM.Devices | Where-Object { $_.deviceInfo.label -like 'Hard disk*' } |
            ForEach-Object { [pscustomobject]@{ Id = "$($VM.Name)/$($_.key)"; Name = $_.deviceInfo.label; Parent = $VM.Name } }
    }
}

function Get-SpbmEntityConfiguration {
    param($HardDisk)

    $server = Get-ConnectedServer
    foreach ($policy in $server.storagePolicies) {
        $vm = $server.objects | Where-Object { $_.type -eq 'VirtualMachine' -and $_.value -eq $policy.vm }
        $id = "$($vm.properties.name)/$($policy.disk)"
        if ($PSBoundParameters.ContainsKey('HardDisk') -and $HardDisk.Id -notcontains $id) { continue }

        [pscustomobject]@{
            Id               = $id
            Entity           = ($vm.properties.config.hardware.device | Where-Object { $_.key -eq $policy.disk }).deviceInfo.label
            StoragePolicy    = $policy.policy
            ComplianceStatus = $policy.complianceStatus
            TimeOfCheck      = $policy.timeOfCheck
        }
    }
}
